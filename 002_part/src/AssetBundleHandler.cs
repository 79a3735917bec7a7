/*
 * Downloads asset bundles into local files, later loads them back, and instantiates each bundle's
 * main asset into a slot chosen by an integer id. Per-id state lives in three parallel arrays
 * created in Awake, so ids must be 0 to 999. The coroutines must be run with StartCoroutine and
 * set the shared isDownloading flag while they wait.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
	public class AssetBundleHandler : MonoBehaviour
	{
		/// <summary>
		/// Points at whichever handler ran Awake last, so it is null until then.
		/// </summary>
		[NonSerialized]
		public static AssetBundleHandler inst;
		
		AssetBundle[] assetBundles;
		bool[] loadingBundles;
		public GameObject[] instances;
		public bool isDownloading;
		
		public void Awake ()
		{
			inst = this;
			assetBundles = new AssetBundle[1000];
			instances = new GameObject[1000];
			loadingBundles = new bool[1000];
		}
		
		public IEnumerator DownloadAndSaveAssetBundle(String url, String fileName)
		{
			isDownloading = true;
			WWW download = new WWW (url);
			yield return download;
			if (String.IsNullOrEmpty (download.error)) 
			{
				AssetBundle assetBundle = download.assetBundle;
				if(assetBundle != null)
				{
					// For "level1" this gives the persistent folder plus
					// "level1.unity3d.assetbundle"; AssetExistsLocally, RemoveLocalAsset and
					// InstantiateLocalBundle build the same path.
					String fileLocation = (ApplicationPath.GetDocumentsPath() + fileName + ".unity3d.assetbundle"); //Extension used to identify Asset Bundles.
					// FileMode.Create overwrites any earlier file, and the raw downloaded bytes
					// are what gets stored.
					FileStream cache = new FileStream (fileLocation, FileMode.Create);
					cache.Write (download.bytes, 0, download.bytes.Length);
					cache.Close ();
					
					//Test to sees if the local file exists.
					AssetExistsLocally(fileName);
				}
				
				download.Dispose();
				download = null;
				// The downloaded bundle is only kept long enough to check the bytes form a bundle;
				// Unload(true) also drops any objects loaded from it.
				if(assetBundle != null) assetBundle.Unload(true);
			} 
			else 
			{
				Debug.Log(download.error);
				Debug.Log("Error downloading asset from - " + url);
			}
			
			isDownloading = false;
		}
		
		public GameObject GetInstance(int id)
		{
			return instances[id];
		}
		
		public GameObject LoadResource(String fileName, int id)
		{
			// Unity treats a null or destroyed object as false here, so a new copy is made in
			// either case.
			if(!instances[id])
			{
				instances[id] = (GameObject)(UnityEngine.Object.Instantiate(Resources.Load(fileName)as GameObject));
				Vector3 pos = instances[id].transform.position;
				pos.y = -10000;
				instances[id].transform.position = pos;
			}
			
			return instances[id];
		}
		
		
		public IEnumerator InstantiateLocalBundle(String fileName, int id)
		{
			// A second call for an id that is still loading does nothing.
			if(!loadingBundles[id])
			{
				loadingBundles[id] = true;
				
				// The old bundle for this id is released with Unload(true) before its file is read
				// again.
				if(assetBundles[id]) assetBundles[id].Unload(true);
				else Debug.Log(id + " isn't loaded");
				isDownloading = true;
				WWW download = new WWW("file://"+ ApplicationPath.GetDocumentsPath() + fileName + ".unity3d.assetbundle");
				if(!download.isDone) yield return download; //wait for download
				isDownloading = false;
				assetBundles[id] = download.assetBundle;
				// If the file does not load as a bundle, instances[id] keeps its earlier value.
				if(assetBundles[id]) instances[id] = (GameObject)(UnityEngine.Object.Instantiate(assetBundles[id].mainAsset));
				
				download.Dispose();
				download = null;
				
				loadingBundles[id] = false;
			}
		}
		
		public void UnloadResource(int id)
		{
			if(assetBundles[id])
			{
				assetBundles[id].Unload(true);
				// Frees assets that nothing references any more after the unload.
				Resources.UnloadUnusedAssets();
			}
			if(instances[id]) Destroy(instances[id]);
		}
		
		public void UnloadAllBundles()
		{
			for(int i = 0; i < instances.Length;i++)
			{
				if(assetBundles[i]) assetBundles[i].Unload(true);
			}
		}
		
		
		public void OnApplicationQuit()
		{
			//Memory cleanup
			foreach (AssetBundle ua in assetBundles)
			{
				if(ua) ua.Unload(true);
			}
		}
		
		public bool AssetExistsLocally(String assetName)
		{
			String fileLocation = (ApplicationPath.GetDocumentsPath() + assetName + ".unity3d.assetbundle");
			return (File.Exists(fileLocation));
		}
		
		public void RemoveLocalAsset(String assetName)
		{
			String fileLocation = (ApplicationPath.GetDocumentsPath() + assetName + ".unity3d.assetbundle");
			if(File.Exists(fileLocation)) File.Delete(fileLocation);
			else Debug.Log("No file to delete");
		}
	}
