/*
 * Tracks real time per frame, unaffected by Time.timeScale, keeping the raw delta, a smoothed
 * delta and accumulated time.
 */
using UnityEngine;

[System.Serializable]
public class TimescaleIndependent : MonoBehaviour
{
	[System.NonSerialized]
	public static TimescaleIndependent inst;
	float recordedTime;
	public float time;
	public float deltaTime;
	public float smoothedDeltaTime;
	public float smoothDamping;

	public virtual void Awake ()
	{
		inst= this;
	}

	public virtual void Start ()
	{
		smoothedDeltaTime= 0.02f;
		recordedTime= Time.realtimeSinceStartup;
	}

	public virtual void Update ()
	{
		this.deltaTime= Time.realtimeSinceStartup-this.recordedTime;
		// smoothDamping is the lerp factor, clamped to 0..1: 0 keeps the 0.02 start value, 1
		// follows the raw delta.
		this.smoothedDeltaTime= Mathf.Lerp(this.smoothedDeltaTime, this.deltaTime, this.smoothDamping);
		this.recordedTime= Time.realtimeSinceStartup;
		// The first delta is measured from Start.
		this.time= this.time+this.deltaTime;
	}

	public virtual void Main ()
	{
	}
}
