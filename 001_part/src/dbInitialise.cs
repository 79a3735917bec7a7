using UnityEngine;

public class dbInitialise : MonoBehaviour {
	void OnApplicationQuit(){
		// Resets two stored values when the app quits, straight into the table: no frame follows
		// the quit for UpdateValue's write a frame later.
		garsadex.inst.db.UpdateDBValue(1, 15, 0);
		garsadex.inst.db.UpdateDBValue(1, 9, 0);
	}
}
