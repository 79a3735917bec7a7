using UnityEngine;
using System.IO;

[System.Serializable]
public class dbSecurity : MonoBehaviour {

	string filePath;
	/// <summary>
	/// Keeps pause handling off until Start has set filePath.
	/// </summary>
	bool hasRunStartFunction = false;

	public virtual void Start(){
		filePath = ApplicationPath.GetDocumentsPath() + Statics.dbName;
			if(File.Exists(filePath)){
				Debug.Log("Hash set - " + PlayerPrefs.GetInt("HashSet"));
				 if(PlayerPrefs.GetInt("HashSet") == 1 && !VerifyDBHash())
				 {
					 WipeGame();
				 }
			}
			// Cleared after the check so an old hash is not checked on a later launch unless it is
			// saved again.
			PlayerPrefs.SetInt("HashSet", 0);
			
			hasRunStartFunction = true;
	}
	
	string GetDBHash(){
		if(!string.IsNullOrEmpty(filePath))
				{
					// Grab the hash of the database
					StreamReader dbFileStream = new StreamReader(filePath);
					string rawData = dbFileStream.ReadToEnd();
					dbFileStream.Close();
					string databaseHash = MD5Hash.Md5Sum(rawData);
					return databaseHash;
				}
				else {
					return null;
				}
	}

	bool VerifyDBHash()
	{
			// A hash that was never stored reads as an empty string and does not match.
			if(GetDBHash() == PlayerPrefs.GetString("DBHash"))
			{
				 Debug.Log("DB hash check is fiiiiiine");
				 return true;
			}
			else
			{
				 Debug.Log("DB hash check is not fiiiiiine");
				 return false;
			}
	}
	
	void SaveDBHash()
	{		
				string dbHash = GetDBHash();
				PlayerPrefs.SetString("DBHash", dbHash);
				PlayerPrefs.SetInt("HashSet", 1); // Databse is set, go do the check this session!
	}
	
	void WipeGame()
	{
		      // Database does not jive, it's been changed when player had the application closed!
			  if(!string.IsNullOrEmpty(filePath))
			  {
         	 	 Debug.Log("Database inconsitencies - wiping data");
               	 // Set, but don't verify, we're going to kill the dude anyway
				 PlayerPrefs.SetInt("HashSet", 0);
              	 File.Delete(filePath);
              	 // Level 0 is reloaded after the file is deleted, so the game starts again with no
              	 // database.
              	 Application.LoadLevel(0); // Relaunch game with a fresh start!
          	}
	}
	
	void BackupDB(){
	  StreamReader dbFileStream = new StreamReader(filePath);
	  string rawData = dbFileStream.ReadToEnd();
	  dbFileStream.Close();	
	}
	
	public virtual void OnApplicationPause(bool pause){
		if(hasRunStartFunction)
		if(pause) {
			SaveDBHash(); //Save the hash encodifng the database while OK
			BackupDB();
		} else {
			// App has gotten focus again, must check DB validity
			PlayerPrefs.SetInt("HashSet", 0);
			if(!VerifyDBHash()){
				WipeGame();
			}	
		}
	}
	
	public virtual void OnApplicationQuit(){
		SaveDBHash();
	}

}
