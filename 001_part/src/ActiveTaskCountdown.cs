/*
 * Tracks how long a task has left and, once that time is used up, reports the task id to
 * TasksControl.inst.TaskOutOfTime. Setup stores the id, issue time and duration, then starts a
 * coroutine that polls the remaining time about once per second. DeactivateCountdown stops that
 * coroutine by the same string name, so the task is not reported.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ActiveTaskCountdown : MonoBehaviour
{
    private int taskID;

    private int dateIssued;

    private int trainingTime;

    public virtual void SetupActiveTaskCountdown(int id, int issuedDate, int timeTraining)
    {
        taskID = id;
        dateIssued = issuedDate;
        trainingTime = timeTraining;
        StartCoroutine("CountdownTrainingTime");
    }

    public virtual void DeactivateCountdown()
    {
        StopCoroutine("CountdownTrainingTime");
    }

    public virtual int GetRemainingTime()
    {
        // Remaining time is worked out from the clock on each call. For example, a task issued at
        // 1000 with 300 of training time, checked at 1200, gives 100; at 1300 or later it is
        // clamped to 0.
        int timePassed = UnixTime.GetUnixTime() - dateIssued;
        int remainingTime = trainingTime - timePassed;
        if (remainingTime < 0)
        {
            remainingTime = 0;
        }
        return remainingTime;
    }

    private IEnumerator CountdownTrainingTime()
    {
        // If the time has already run out at setup, the loop is skipped and the task is reported
        // on the coroutine's first step.
        int remainingTime = GetRemainingTime();
        while (remainingTime > 0)
        {
            remainingTime = GetRemainingTime();
            yield return new WaitForSeconds(1f);
        }
        TasksControl.inst.TaskOutOfTime(taskID);
    }

    public virtual int GetLinkedTaskHistoryID()
    {
        return taskID;
    }

    public virtual void Main()
    {
    }
}
