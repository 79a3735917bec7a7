/*
 * Two components. TheWorld only holds a weather string. FollowAnimationCurve sets its transform's
 * position every frame from three curves, one per axis, sampled at the elapsed game time.
 * SetCurves can replace those curves.
 */
using UnityEngine;

[System.Serializable]
public class TheWorld : MonoBehaviour {
	public string currentWeather = "raining";

	public virtual void Start (){
		
	}

}
[System.Serializable]
public class FollowAnimationCurve : MonoBehaviour {
	 public AnimationCurve curveX;
	 public AnimationCurve curveY;
	 public AnimationCurve curveZ;
	
	public virtual void SetCurves ( AnimationCurve  xC ,   AnimationCurve  yC ,   AnimationCurve  zC  ){
		curveX = xC;
		curveY = yC;
		curveZ = zC;
	}
	
	public virtual void Update () {
		transform.position = new Vector3( curveX.Evaluate(Time.time),curveY.Evaluate(Time.time), curveZ.Evaluate(Time.time) );
	}
}
