using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Shows the time left on the active task as minutes and seconds, counting down once a second to
/// "0:00". It sits on the phone's countdown object and on the in-progress status of a task message,
/// which receive StartCountdown and StopCountdown by message.
/// </summary>
[System.Serializable]
public class CountdownTimer : MonoBehaviour
{
	public SpriteText countdownText;

	private int endTime;

	public virtual void StartCountdown(int secondsLeft)
	{
		endTime = UnixTime.GetUnixTime() + secondsLeft;
		StopCoroutine("Countdown");
		StartCoroutine("Countdown");
	}

	// A stopped countdown (the task ended) shows no time.
	public virtual void StopCountdown()
	{
		StopCoroutine("Countdown");
		countdownText.Text = "";
	}

	private IEnumerator Countdown()
	{
		int secondsLeft = 1;
		while (secondsLeft > 0)
		{
			secondsLeft = endTime - UnixTime.GetUnixTime();
			if (secondsLeft < 0)
				secondsLeft = 0;
			countdownText.Text = UnixTime.ConvertSecondsToMinutesString(secondsLeft);
			yield return new WaitForSeconds(1);
		}
	}
}
