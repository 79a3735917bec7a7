/*
 * Logs wall-clock time elapsed since StartTimer, which must be called first or the span is
 * measured from DateTime's default value.
 */
using UnityEngine;

[System.Serializable]
public class TimeProcess : MonoBehaviour
{
	public System.DateTime startDateTime;
	
	public virtual void Awake ()
	{
	}
	
	public virtual void StartTimer ()
	{
		startDateTime= System.DateTime.Now;
	}
	
	public virtual void PrintTimePassed ()
	{
		System.DateTime now= System.DateTime.Now;
		
		System.TimeSpan elapsedSpan= now.Subtract(this.startDateTime);
		
		string logStatement=
			"Time passed - "+(int)elapsedSpan.TotalMinutes+" minutes, "+elapsedSpan.Seconds+" seconds, "+elapsedSpan.Milliseconds+" milliseconds";
		Debug.Log(logStatement);
	}
	
	public virtual void Main ()
	{
	}
}
