/*
 * On quit, calls UpdateValue on garsadex's db twice, passing 1, the lastUpdate or startDate index,
 * and 0.
 */
using UnityEngine;

public class dbInitialise : MonoBehaviour {
	void OnApplicationQuit(){
		garsadex.inst.db.UpdateValue(1, (int)stats.lastUpdate, 0);
		garsadex.inst.db.UpdateValue(1, (int)stats.startDate, 0);
	}
}
