using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Encrypts the database fields marked for encryption: AES (Rijndael, 256-bit key) with the key and
/// IV derived from the password and salt, stored as Base64 text. Decrypting with a wrong password or
/// salt throws a CryptographicException, which dbinterface passes on to its caller.
/// </summary>
[System.Serializable]
public static class Encryption
{
	public static string EncryptString(string value, string password, string salt)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(value);
		using (SymmetricAlgorithm cipher = CreateCipher(password, salt))
			return Convert.ToBase64String(cipher.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
	}

	public static string DecryptString(string value, string password, string salt)
	{
		byte[] bytes = Convert.FromBase64String(value);
		using (SymmetricAlgorithm cipher = CreateCipher(password, salt))
			return Encoding.UTF8.GetString(cipher.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
	}

	// The salt is hashed to 16 bytes, as Rfc2898DeriveBytes refuses salts under 8 bytes (the
	// inspector default is "salt").
	static SymmetricAlgorithm CreateCipher(string password, string salt)
	{
		Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(salt)));
		RijndaelManaged cipher = new RijndaelManaged();
		cipher.Key = key.GetBytes(32);
		cipher.IV = key.GetBytes(16);
		return cipher;
	}
}
