/*
 * Stores textures as PNG-encoded bytes in files named with a ".txt" extension under the persistent
 * data folder, and reads them back into Texture2D objects. DownloadAndSaveTexture is a coroutine
 * that fetches an image and hands it to SaveTextureLocally. RetrieveLocalTexture and FileExists
 * use the same path rule.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class TextureImportExport : MonoBehaviour
	{
		[NonSerialized]
		public static TextureImportExport inst;
		public bool isDownloading;
		
		public void Awake ()
		{
			inst = this;
		}
		
		public void SaveTextureLocally (Texture2D tex, String fileName)
		{
			String filePath = ApplicationPath.GetDocumentsPath() + fileName + ".txt";
			
			// FileMode.CreateNew below throws if the file already exists, so any old copy is
			// removed first.
			if(File.Exists(filePath)) File.Delete (filePath);
	
			byte[] bytes = tex.EncodeToPNG();
			
			FileStream stream = new FileStream(filePath, FileMode.CreateNew);
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(bytes);
			writer.Close();
			stream.Close();
		}
		
		public IEnumerator DownloadAndSaveTexture (String url, String fileName)
		{
			isDownloading = true;
			WWW www = new WWW(url);
			// On error nothing is saved and the error is logged.
			yield return www;
			if (String.IsNullOrEmpty(www.error)) 
				SaveTextureLocally (www.texture, fileName);
			else
				Debug.Log(www.error);
			
			isDownloading = false;
		}
		
		public Texture2D RetrieveLocalTexture (String fileName)
		{
			String filePath = ApplicationPath.GetDocumentsPath() + fileName + ".txt";
			
			if(File.Exists(filePath))
			{
				FileStream stream = new FileStream(filePath, FileMode.Open);
				BinaryReader reader = new BinaryReader(stream);
				// The whole file is read at once; the length is cast to int.
				byte[] bytes = reader.ReadBytes((int)stream.Length);
				
				reader.Close();
				stream.Close();
				
				if(bytes != null)
				{
					// The 0 by 0 size does not last: LoadImage resizes the texture to the stored
					// image.
					Texture2D texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
					
					texture.LoadImage(bytes);
					return texture;
				}
				else 
				{
					Debug.Log("Loading byte array from file " + fileName + " failed");
					return null;
				}
			}
			else 
			{
				Debug.Log("Image File - " + fileName + " not found");
				return null;
			}
		}
		
		/// <summary>
		/// Same path rule as saving, so "icon" matches the file written for "icon".
		/// </summary>
		public bool FileExists(String fileName)
		{
			String filePath = ApplicationPath.GetDocumentsPath() + fileName + ".txt";
			
			return (File.Exists(filePath));
		}
	}
