using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Security.Cryptography;

[System.Serializable]
public static class MD5Hash
{
	/// <summary>
	/// Lower-case hex MD5 of the string's UTF-8 bytes, e.g. "abc" gives
	/// "900150983cd24fb0d6963f7d28e17f72".
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
		return BitConverter.ToString(hash).Replace("-", "").ToLower();
	}
}
