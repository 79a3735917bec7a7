/*
 * Manages tasks held in two database tables: a task catalogue (dbTask) and a task history
 * (dbTaskHistory), whose rows record each issue of a task with its status, dates and outcome. New
 * film, recurring and bonus tasks are picked from the catalogue, checked against the player's
 * requirements and appended as history rows. Those issuing paths, ActivateTaskHistory and
 * CompletedTask then rebuild the countdown objects for in-progress rows through
 * ActivateTaskCountdowns. GoToTask evaluates a task, closes its row as complete or failed and
 * applies rewards or penalties, and its stored result is shown later by DisplayTaskResults. Reads
 * and writes go through the typed GetTask/SetTask and GetTaskHistory/SetTaskHistory helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class TasksControl : MonoBehaviour {
	[NonSerialized]
	public static TasksControl inst;
	public dbinterface dbTask;
	public dbinterface dbTaskHistory;
	public GameObject activeTaskCountdownGameObject;
	public dbTableServerInitialise dbInitialise;
	/// <summary>
	/// Holds one countdown per in-progress history row, in the order the history table returned
	/// them. The whole array is replaced on each rebuild, and it starts empty in Awake so lookups
	/// before the first rebuild return 0.
	/// </summary>
	private ActiveTaskCountdown[] activeTaskCountdowns;
	/// <summary>
	/// Never assigned in this class; these two fields only pick the int or string overload of
	/// GetTask and GetTaskHistory, and their values are ignored.
	/// </summary>
	private int intType;
	private string stringType;
	/// <summary>
	/// Set by GoToTask and read by DisplayTaskResults, so the results display must follow a
	/// GoToTask call.
	/// </summary>
	private int lastTaskID;
	private bool lastTaskResult;
	private string lastTaskName;
	public virtual void  Awake (){
		inst = this;
		activeTaskCountdowns = new ActiveTaskCountdown[0];
	}
	public virtual IEnumerator  Start (){
		yield return new WaitForSeconds(1);
		StartCoroutine_Auto(ActivateTaskCountdowns());
	}
	public virtual void  DownloadNewTasks (){
		dbInitialise.GetServerRecords();
	}
	/// <summary>
	/// Returns the remaining seconds of the countdown linked to the given history row, or 0 when no
	/// countdown is linked.
	/// </summary>
	public virtual int  GetTaskTimeLeft ( int taskHistoryID  ){
		var seconds = 0;
		var activeTaskCountdownID = activeTaskCountdowns.Length;
		for (var i = 0; i < activeTaskCountdowns.Length; i++) {
			// The index guard is always true inside this loop; the last matching countdown wins,
			// and when none matches the index stays past the end, so 0 is returned.
			if ((i < activeTaskCountdowns.Length && activeTaskCountdowns[i].GetLinkedTaskHistoryID() == taskHistoryID)) {
				activeTaskCountdownID = i;
			}
		}
		// The bounds check covers no matching countdown; the second test relies on Unity's
		// object truthiness, so a destroyed countdown yields 0 seconds.
		if ((activeTaskCountdownID < activeTaskCountdowns.Length && activeTaskCountdowns[activeTaskCountdownID])) {
			seconds = activeTaskCountdowns[activeTaskCountdownID].GetRemainingTime();
		}
		return seconds;
	}
	public virtual IEnumerator  ActivateTaskCountdowns (){
		// Yields one frame before rebuilding, so a call made mid-frame rebuilds on the next frame.
		yield return null;
		// Old countdowns are stopped and destroyed first; null or destroyed entries are skipped by
		// the Unity truthiness check.
		for (var i = 0; i < activeTaskCountdowns.Length; i++) {
			if (activeTaskCountdowns[i]) {
				activeTaskCountdowns[i].DeactivateCountdown();
				Destroy(activeTaskCountdowns[i].gameObject);
			}
		}
		// Status is stored as text, so the in-progress enum is compared as its integer rendered as
		// a string.
		var activeTasks = dbTaskHistory.GetRecordIDsWhere(TaskHistoryFields.taskStatus.ToString(), ""+(int)TaskStatuses.inProgress);
		activeTaskCountdowns = new ActiveTaskCountdown[activeTasks.length];
		for (var i = 0; i < activeTasks.length; i++) {
			// Slot i of the new array matches activeTasks[i]; each countdown is set up from the
			// row ID, its issue time and the catalogue's training time for that task.
			var recordID = (UnityBuiltins.parseInt((activeTasks[i]).ToString()));
			var dateIssued = GetTaskHistory(recordID, TaskHistoryFields.dateIssued, intType);
			var taskID = GetTaskHistory(recordID, TaskHistoryFields.taskID, intType);
			var trainingTime = GetTask(taskID, TaskFields.trainingTime, intType);
			var newCountdown = ((GameObject)Instantiate(activeTaskCountdownGameObject)).GetComponent("ActiveTaskCountdown") as ActiveTaskCountdown;
			activeTaskCountdowns[i] = newCountdown;
			newCountdown.SetupActiveTaskCountdown(recordID, dateIssued, trainingTime);
		}
	}
	public virtual void  ActivateTaskHistory ( int taskHistoryID  ){
		// The issue time is stamped before the status becomes in-progress, so the rebuilt
		// countdown starts from now.
		SetTaskHistory(taskHistoryID, TaskHistoryFields.dateIssued, UnixTime.GetUnixTime());
		inst.SetTaskHistory(taskHistoryID, TaskHistoryFields.taskStatus, (int)TaskStatuses.inProgress);
		inst.StartCoroutine_Auto(inst.ActivateTaskCountdowns());
	}
	/// <summary>
	/// Draws up to ten random entries with replacement, so the same ID can be drawn more than once.
	/// It returns the first one whose requirements string passes ObjectivesControl.CheckValidTask,
	/// or -1. The array must be non-empty, which both callers check first. Example: with three
	/// candidates of which only one is valid, -1 still comes back if all ten draws miss it.
	/// </summary>
	private int FindValidTask (UnityScript.Lang.Array taskArray ){
		var found = false;
		var i = 0;
		var newID = UnityBuiltins.parseInt("-1");
		while ((!found && i < 10)) {
			newID = (UnityBuiltins.parseInt(((taskArray[UnityEngine.Random.Range(0, taskArray.length)])).ToString()));
			if (ObjectivesControl.inst.CheckValidTask(GetTask(newID, TaskFields.reqs, stringType))) {
				found = true;
			}
			i++;
		}
		if ((!found)) {
			newID = -1;
		}
		return newID;
	}
	public virtual int  GetNewTask (){
		var taskRoyalTaskID = 0;
		Debug.Log("Going to get new task");
		var i = 0;
		var newTaskID = 0;
		var celebStatus = CelebrityStatusControl.inst.GetCelebStatus();
		// The two arrays pair field indices with required values: film type, the player's current
		// celebrity status, and a deleteFlag of 0.
		var typeIsIncluded = new UnityScript.Lang.Array(UnityBuiltins.parseInt((int)TaskFields.typeID), UnityBuiltins.parseInt((int)TaskFields.celebStatus), UnityBuiltins.parseInt((int)TaskFields.deleteFlag));
		var typeIncludedAmount = new UnityScript.Lang.Array(UnityBuiltins.parseInt((int)TaskTypes.film), UnityBuiltins.parseInt((int)celebStatus), 0);
		var possibleTaskIDs = dbTask.GetRecordIDsWhere(typeIsIncluded, typeIncludedAmount);
		var takenTaskIDs = dbTaskHistory.GetAllRecordIDs();
		// Collects the history rows whose task is a film; any catalogue task referenced by one of
		// these rows counts as already taken, whatever its status.
		var royalTaskHistoryIDs = new UnityScript.Lang.Array();
		for (i = 0; i < (takenTaskIDs).length; i++) {
			var takenRecordID = (UnityBuiltins.parseInt(((takenTaskIDs[i])).ToString()));
			taskRoyalTaskID = GetTaskHistory(takenRecordID, TaskHistoryFields.taskID, intType);
			var thisTaskType = (TaskTypes)GetTask(taskRoyalTaskID, TaskFields.typeID, intType);
			if (thisTaskType == TaskTypes.film) {
				royalTaskHistoryIDs.Push(takenTaskIDs[i]);
			}
		}
		var availableTaskIDs = new UnityScript.Lang.Array();
		for (i = 0; i < (possibleTaskIDs).length; i++) {
			var alreadyTaken = false;
			// Example: candidates [4, 5] and a film history row pointing at task 4 leave only 5
			// available. Setting j past the end stops the scan at the first match.
			for (var j = 0; j < (royalTaskHistoryIDs).length; j++) {
				var newRecordID = (UnityBuiltins.parseInt(((possibleTaskIDs[i])).ToString()));
				var takenHistoryID = (UnityBuiltins.parseInt(((royalTaskHistoryIDs[j])).ToString()));
				taskRoyalTaskID = GetTaskHistory(takenHistoryID, TaskHistoryFields.taskID, intType);
				if (newRecordID == taskRoyalTaskID) {
					alreadyTaken = true;
					j = (royalTaskHistoryIDs).length;
				}
			}
			if ((!alreadyTaken)) {
				availableTaskIDs.Push(possibleTaskIDs[i]);
			}
		}
		Debug.Log("Found "+(availableTaskIDs).length+" tasks");
		// -1 means no task was chosen, both when nothing is available and when FindValidTask found
		// no valid one.
		newTaskID = -1;
		if ((availableTaskIDs).length > 0) {
			newTaskID = FindValidTask(availableTaskIDs);
		}
		if ((newTaskID == -1)) {
			Debug.Log("Totally run out of tasks to add!");
		}
		else {
			Debug.Log("Adding new task with ID of "+newTaskID);
			AddNewTaskHistory(newTaskID);
			StartCoroutine_Auto(ActivateTaskCountdowns());
		}
		return newTaskID;
	}
	/// <summary>
	/// Unlike film tasks, recurring tasks are not filtered against history, so the same task can be
	/// issued again. Returns the total history record count after the add, or 0 when no task was
	/// added.
	/// </summary>
	public virtual int  GetNewRecurringTask (){
		var celebStatus = CelebrityStatusControl.inst.GetCelebStatus();
		var typeIsIncluded = new UnityScript.Lang.Array(UnityBuiltins.parseInt((int)TaskFields.typeID), UnityBuiltins.parseInt((int)TaskFields.celebStatus), UnityBuiltins.parseInt((int)TaskFields.deleteFlag));
		var typeIncludedAmount = new UnityScript.Lang.Array(UnityBuiltins.parseInt((int)TaskTypes.recurring), UnityBuiltins.parseInt((int)celebStatus), 0);
		var possibleTaskIDs = dbTask.GetRecordIDsWhere(typeIsIncluded, typeIncludedAmount);
		if ((possibleTaskIDs).length > 0) {
			var newTaskID = FindValidTask(possibleTaskIDs);
			if ((newTaskID == -1)) {
				Debug.Log("Didn't find a recurring task on this run");
			}
			else {
				AddNewTaskHistory(newTaskID);
				var returnValue = dbTaskHistory.GetTotalRecords();
				StartCoroutine_Auto(ActivateTaskCountdowns());
				return returnValue;
			}
		}
		return 0;
	}
	public virtual int  GetNewBonusTask (){
		var i = 0;
		// Returns -1 when no bonus task qualifies, otherwise the history record count after the
		// add.
		var foundID = -1;
		var typeIsIncluded = new UnityScript.Lang.Array(UnityBuiltins.parseInt((int)TaskFields.typeID), UnityBuiltins.parseInt((int)TaskFields.deleteFlag));
		var typeIncludedAmount = new UnityScript.Lang.Array(UnityBuiltins.parseInt((int)TaskTypes.bonus), 0);
		var possibleTaskIDs = dbTask.GetRecordIDsWhere(typeIsIncluded, typeIncludedAmount);
		// Issues at most one bonus task: the first in table order that is not inactive, has never
		// appeared in history, and whose availableFrom is strictly before now. Setting i past the
		// end ends the loop.
		for (i = 0; i < (possibleTaskIDs).length; i++) {
			var checkTaskID = (UnityBuiltins.parseInt(((possibleTaskIDs[i])).ToString()));
			var isInactive = GetTask(checkTaskID, TaskFields.inactive, intType);
			if (isInactive == 0) {
				var checkIDArray = dbTaskHistory.GetRecordIDsWhere(TaskHistoryFields.taskID.ToString(), checkTaskID+"");
				if ((checkIDArray).length == 0) {
					var availableFrom = GetTask(checkTaskID, TaskFields.availableFrom, intType);
					// CompletedTask sets availableFrom to now plus Statics.bonusTaskWaitTime, so a
					// bonus task unlocked by a completion only qualifies once that wait has
					// passed.
					if (availableFrom < UnixTime.GetUnixTime()) {
						AddNewTaskHistory(checkTaskID);
						foundID = dbTaskHistory.GetTotalRecords();
						i = (possibleTaskIDs).length;
						StartCoroutine_Auto(ActivateTaskCountdowns());
					}
				}
			}
		}
		return foundID;
	}
	/// <summary>
	/// Records dateAccepted and the rejected status without any celebrity penalty or phone message,
	/// unlike RejectTask.
	/// </summary>
	public virtual void  DeclineTask ( int id  ){
		SetTaskHistory(id, TaskHistoryFields.active, 0);
		SetTaskHistory(id, TaskHistoryFields.dateAccepted, UnixTime.GetUnixTime());
		SetTaskHistory(id, TaskHistoryFields.taskStatus, (int)TaskStatuses.rejected);
	}
	public virtual void  GoToTask ( int taskHistoryID  ){
		// Royalty monitoring is stopped and restarted before the evaluation.
		MainGUINavigation.inst.HideMainGUI();
		RoyaltiesControl.inst.StopMonitoringRoyalties();
		RoyaltiesControl.inst.StartCoroutine_Auto(RoyaltiesControl.inst.StartMonitoringRoyalties());
		var taskID = GetTaskHistory(taskHistoryID, TaskHistoryFields.taskID, intType);
		lastTaskID = taskID;
		var taskReqs = GetTask(taskID, TaskFields.reqs, stringType);
		// The pass or fail result comes only from evaluating the task's reqs string; the history
		// row is then closed before any rewards or penalties are applied.
		var taskPassed = ObjectivesControl.inst.EvaluateTask(taskReqs);
		SetTaskHistory(taskHistoryID, TaskHistoryFields.active, 0);
		SetTaskHistory(taskHistoryID, TaskHistoryFields.dateCompleted, UnixTime.GetUnixTime());
		Controller.instance.StartCoroutine_Auto(Controller.instance.GoForJob());
		var taskTitle = GetTask(taskID, TaskFields.title, stringType);
		lastTaskName = taskTitle;
		// Kept for DisplayTaskResults, which reads these values 5.5 seconds later.
		lastTaskResult = taskPassed;
		if (taskPassed) {
			Tracker.instance.Log("Passed task - "+taskTitle);
			CompletedTask(taskHistoryID);
			XPHelper.instance.LockGUI();
			var xpToAdd = GetTask(taskID, TaskFields.xp, intType);
			XPHelper.instance.AddXP(xpToAdd);
			CelebrityStatusControl.inst.LockGUI();
			// The celebrity reward is one fifth of the catalogue value: a celebChng of 10 adds
			// 2.0.
			float celebChange = GetTask(taskID, TaskFields.celebChng, intType);
			celebChange *= 0.2f;
			CelebrityStatusControl.inst.IncrementCelebrityStatus(celebChange);
			var silverChange = GetTask(taskID, TaskFields.silver, intType);
			var goldChange = GetTask(taskID, TaskFields.gold, intType);
			CurrencyControl.inst.LockGUI();
			CurrencyControl.inst.IncrementCurrency(Currencies.silver, silverChange);
			CurrencyControl.inst.IncrementCurrency(Currencies.gold, goldChange);
		}
		else {
			Tracker.instance.Log("Failed task - "+taskTitle);
			FailedTask(taskHistoryID);
		}
	}
	public virtual IEnumerator  DisplayTaskResults (){
		yield return new WaitForSeconds(5.5f);
		ObjectivesControl.inst.StartCoroutine_Auto(ObjectivesControl.inst.DisplayTaskEvaluation(lastTaskResult, lastTaskName));
	}
	/// <summary>
	/// Sets success to 1, which is what GetSuccessfulTasks queries, along with the complete status.
	/// </summary>
	public virtual void  CompletedTask ( int taskHistoryID  ){
		SetTaskHistory(taskHistoryID, TaskHistoryFields.active, 0);
		SetTaskHistory(taskHistoryID, TaskHistoryFields.dateCompleted, UnixTime.GetUnixTime());
		SetTaskHistory(taskHistoryID, TaskHistoryFields.success, 1);
		int taskStatus = (int)TaskStatuses.complete;
		SetTaskHistory(taskHistoryID, TaskHistoryFields.taskStatus, taskStatus);
		var taskID = GetTaskHistory(taskHistoryID, TaskHistoryFields.taskID, intType);
		// fanConvention and awardCeremony hold the IDs of follow-up tasks, with 0 meaning none.
		// Each one found is made active and available after Statics.bonusTaskWaitTime, which is
		// where GetNewBonusTask finds it.
		var newTaskID = GetTask(taskID, TaskFields.fanConvention, intType);
		if (newTaskID != 0) {
			SetTask(newTaskID, TaskFields.inactive, 0);
			SetTask(newTaskID, TaskFields.availableFrom, (UnixTime.GetUnixTime() + Statics.bonusTaskWaitTime));
		}
		newTaskID = GetTask(taskID, TaskFields.awardCeremony, intType);
		if (newTaskID != 0) {
			SetTask(newTaskID, TaskFields.inactive, 0);
			SetTask(newTaskID, TaskFields.availableFrom, (UnixTime.GetUnixTime() + Statics.bonusTaskWaitTime));
		}
		// Countdowns are rebuilt because this row has left the in-progress status.
		PhoneControl.inst.UpdatePhoneMessage(taskHistoryID, (TaskStatuses)taskStatus);
		StartCoroutine_Auto(ActivateTaskCountdowns());
	}
	/// <summary>
	/// Failure costs Statics.taskFailCelebLoss celebrity status; unlike CompletedTask, countdowns
	/// are not rebuilt here.
	/// </summary>
	public virtual void  FailedTask ( int taskHistoryID  ){
		SetTaskHistory(taskHistoryID, TaskHistoryFields.active, 0);
		SetTaskHistory(taskHistoryID, TaskHistoryFields.dateCompleted, UnixTime.GetUnixTime());
		int taskStatus = (int)TaskStatuses.failed;
		SetTaskHistory(taskHistoryID, TaskHistoryFields.taskStatus, taskStatus);
		PhoneControl.inst.UpdatePhoneMessage(taskHistoryID, (TaskStatuses)taskStatus);
		CelebrityStatusControl.inst.IncrementCelebrityStatus(Statics.taskFailCelebLoss);
	}
	public virtual void  RejectTask ( int taskHistoryID  ){
		SetTaskHistory(taskHistoryID, TaskHistoryFields.active, 0);
		SetTaskHistory(taskHistoryID, TaskHistoryFields.dateCompleted, UnixTime.GetUnixTime());
		int taskStatus = (int)TaskStatuses.rejected;
		SetTaskHistory(taskHistoryID, TaskHistoryFields.taskStatus, taskStatus);
		PhoneControl.inst.UpdatePhoneMessage(taskHistoryID, (TaskStatuses)taskStatus);
		CelebrityStatusControl.inst.IncrementCelebrityStatus(Statics.taskFailCelebLoss);
		// Besides the same penalty as a failure, schedules a phone message through GetMessage(3).
		PhoneControl.inst.StartCoroutine_Auto(PhoneControl.inst.GetMessage(3));
	}
	public virtual void  TaskOutOfTime ( int taskHistoryID  ){
		// The trailing 1 only selects the int overload. Acting only while active is nonzero keeps
		// a row that was already completed, failed or declined from being penalised again when its
		// countdown runs out.
		var state = GetTaskHistory(taskHistoryID, TaskHistoryFields.active, 1);
		if ((state != 0)) {
			var taskID = GetTaskHistory(taskHistoryID, TaskHistoryFields.taskID, intType);
			var taskTitle = GetTask(taskID, TaskFields.title, stringType);
			if ((Tracker.instance)) {
				Tracker.instance.Log("Task out of time - "+taskTitle);
			}
			SetTaskHistory(taskHistoryID, TaskHistoryFields.active, 0);
			SetTaskHistory(taskHistoryID, TaskHistoryFields.dateCompleted, UnixTime.GetUnixTime());
			int taskStatus = (int)TaskStatuses.outtaTime;
			SetTaskHistory(taskHistoryID, TaskHistoryFields.taskStatus, taskStatus);
			PhoneControl.inst.UpdatePhoneMessage(taskHistoryID, (TaskStatuses)taskStatus);
			CelebrityStatusControl.inst.IncrementCelebrityStatus(Statics.taskFailCelebLoss);
			if (taskStatus == (int)TaskStatuses.outtaTime) {
				PhoneControl.inst.StartCoroutine_Auto(PhoneControl.inst.GetMessage(Statics.newMessageWait));
			}
		}
	}
	public virtual void  AddNewTaskHistory ( int taskID  ){
		// The new row's values are written into the history table's defaultValues before
		// AddDefaultRecord adds a row from them.
		dbTaskHistory.defaultValues[(int)TaskHistoryFields.taskID] = taskID+"";
		dbTaskHistory.defaultValues[(int)TaskHistoryFields.awardCeremony] = GetTask(taskID, TaskFields.awardCeremony, intType)+"";
		dbTaskHistory.defaultValues[(int)TaskHistoryFields.fanConvention] = GetTask(taskID, TaskFields.fanConvention, intType)+"";
		dbTaskHistory.defaultValues[(int)TaskHistoryFields.active] = 1+"";
		dbTaskHistory.AddDefaultRecord();
		if ((GetTask(taskID, TaskFields.readScript, intType) == 1)) {
			// Example: reqs "A,Read Script,7" becomes "A" here and, with a script ID of 12,
			// becomes "A,Read Script,12".
			var logReqs = GetTask(taskID, TaskFields.reqs, stringType).Split(new string[] {",Read Script,"}, StringSplitOptions.None)[0];
			var taskName = GetTask(taskID, TaskFields.title, stringType);
			// The script ID is appended to the task's stored reqs in place of the entry an earlier
			// issue of the same task appended, so the row keeps one.
			logReqs = logReqs+(""+",Read Script,"+InventoryControl.inst.GetScriptID());
			SetTask(taskID, TaskFields.reqs, logReqs);
			InventoryControl.inst.EnableScript(taskName);
		}
		if ((Tracker.instance)) {
			Tracker.instance.Log("Assigned new task - "+GetTask(taskID, TaskFields.title, stringType));
		}
	}
	/// <summary>
	/// Returns the number of history rows, not an ID read from a row.
	/// </summary>
	public virtual int  GetLatestTaskHistory (){
		return dbTaskHistory.GetAllRecordIDs().length;
	}
	public virtual int  GetTask ( int taskID , TaskFields field , int dataType  ){
		// Values are read as objects and parsed through their string form; dataType is ignored.
		return UnityBuiltins.parseInt((dbTask.GetValue(taskID, (int)field)).ToString());
	}
	public virtual string  GetTask ( int taskID , TaskFields field , string dataType  ){
		return (dbTask.GetValue(taskID, (int)field)).ToString();
	}
	public virtual void  SetTask ( int taskID , TaskFields field , object updatedValue  ){
		dbTask.UpdateValue(taskID, (int)field, updatedValue);
	}
	public virtual UnityScript.Lang.Array  GetSuccessfulTasks (){
		// Success is compared as the string "1", so rows marked by CompletedTask match.
		return dbTaskHistory.GetRecordIDsWhere(TaskHistoryFields.success.ToString(), 1+"");
	}
	public virtual int  GetTaskHistory ( int taskHistoryID , TaskHistoryFields field , int dataType  ){
		return UnityBuiltins.parseInt((dbTaskHistory.GetValue(taskHistoryID, (int)field)).ToString());
	}
	public virtual string  GetTaskHistory ( int taskHistoryID , TaskHistoryFields field , string dataType  ){
		return (dbTaskHistory.GetValue(taskHistoryID, (int)field)).ToString();
	}
	public virtual void  SetTaskHistory ( int taskHistoryID , TaskHistoryFields field , object updatedValue  ){
		dbTaskHistory.UpdateValue(taskHistoryID, (int)field, updatedValue);
	}
	/// <summary>
	/// Returns the first history row in table order that is in progress or not yet activated, or 0
	/// when there is none. FindTaskInProgress returns -1 instead and ignores unactivated rows.
	/// </summary>
	public virtual int  AnyTasksNotFinished (){
		var taskHistoryID = 0;
		var allTaskIDs = dbTaskHistory.GetAllRecordIDs();
		for (var i = 0; i < (allTaskIDs).length; i++) {
			var taskID = (UnityBuiltins.parseInt(((allTaskIDs[i])).ToString()));
			var thisTaskStatus = (TaskStatuses)GetTaskHistory(taskID, TaskHistoryFields.taskStatus, intType);
			if ((thisTaskStatus == TaskStatuses.inProgress || thisTaskStatus == TaskStatuses.unactivated)) {
				i = (allTaskIDs).length;
				taskHistoryID = taskID;
			}
		}
		return taskHistoryID;
	}
	public virtual int  FindTaskInProgress (){
		var taskHistoryID = -1;
		var allTaskIDs = dbTaskHistory.GetAllRecordIDs();
		for (var i = 0; i < (allTaskIDs).length; i++) {
			var taskID = (UnityBuiltins.parseInt(((allTaskIDs[i])).ToString()));
			var thisTaskStatus = (TaskStatuses)GetTaskHistory(taskID, TaskHistoryFields.taskStatus, intType);
			if (thisTaskStatus == TaskStatuses.inProgress) {
				taskHistoryID = taskID;
				i = (allTaskIDs).length;
			}
		}
		return taskHistoryID;
	}
}
