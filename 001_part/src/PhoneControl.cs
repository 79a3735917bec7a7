/*
 * Runs an in-game phone that lists messages stored as dbInterface records, each with a type, a
 * linked ID, read and deleted flags and an update time, and turns them into scrollable preview
 * objects. Start and the delayed GetMessage coroutine add new task and tip records. DisplayPhone
 * slides the phone in, and PollPhoneInPlace then builds the list through FilterMessageDisplay and
 * SetupMessages. MessagePressed opens one message, and the accept and reject handlers pass the
 * choice on to TasksControl. The handlers share pagesOfMessagesRequested, currentFilterType, one
 * cached preview array per filter, and chosenTaskID. TaskAccepted or TaskRejected sets
 * chosenTaskID, so one of them must run before GoToTask or ConfirmRejection.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class PhoneControl : MonoBehaviour
{
	
	/// <summary>
	/// Other scripts reach the phone through this static, which Awake sets, so the last instance to
	/// wake is the one they reach.
	/// </summary>
	[System.NonSerialized]
	public static PhoneControl inst;	
	public dbinterface dbInterface;
	public GameObject thisGUI;
	public GameObject messageObject; // The base message object, to be instantiated for all messages
	public int messagesPerLoad = 10; // Number of messages perpage
	public GameObject phoneButtonObject;
	public ScrollGUIElements itemScroller;
	public LerpObjectPos lerper;
	public GameObject messagesObject; // The big parent of the various types of single messages object
	public GameObject[] singleMessageObjects; // The single message objects
	public GameObject mainNavButtons; // The main navigation buttons for the overall ? message gui
	public GameObject messageNavButton; // Single message naviation button
	public GameObject requestMoreMessagesButton;
	public Renderer unreadMessageRenderer;
	public Renderer overlay;
	public SpriteText unreadMessagesText;
	public SpriteText phoneTimeText;
	public bool isPhoneOpen;
	public PopupWindow taskPopupWindow;
	public PopupWindow taskRejectPopupWindow;
	public GameObject loadingTextObject;
	public GameObject noMessagesTextObject;
	public GameObject phoneCountdownObject;
	public GameObject messageCountdownObject;
	public GameObject mainScrollBar;
	/// <summary>
	/// Multiplied by messagesPerLoad to cap how many previews SetupMessages builds. DisplayPhone
	/// and FilterMessageDisplay reset it to 1, and DisplayMoreMessages raises it by one.
	/// </summary>
	int pagesOfMessagesRequested = 1;
	MessageFilterTypes currentFilterType;
	/// <summary>
	/// One cache per filter, so switching filters reuses the preview objects already built for that
	/// filter. UpdatePhoneMessage walks only the preview and task caches.
	/// </summary>
	Array currentPreviewMessages;
	Array currentTaskMessages;
	Array currentTipMessages;
	/// <summary>
	/// The linked task-history ID of the message last accepted or rejected. GoToTask and
	/// ConfirmRejection act on it.
	/// </summary>
	int chosenTaskID;
	string linkedTableName;
	/// <summary>
	/// GetMessage ignores its dataType argument, so intType and stringType only pick the int or
	/// string overload of the getters.
	/// </summary>
	int tableIndex, intType;
	string stringType;
	bool phoneOpen;

	/// <summary>
	/// Runs before any Start, so inst and the default task filter exist before other scripts or
	/// this Start use them.
	/// </summary>
	public virtual void  Awake (){
		inst = this;
		currentFilterType = MessageFilterTypes.task;
	}

	/// <summary>
	/// The first yield waits one frame before this code touches the lerper or the other singletons.
	/// The arrays are created before the GUI is activated, because SetupMessages reads them later.
	/// </summary>
	public virtual IEnumerator  Start (){
		yield return null;

		lerper.gameObject.active = true;
		currentPreviewMessages = new Array();
		currentTaskMessages = new Array();
		currentTipMessages = new Array();
		yield return null;

		// The whole GUI is switched on so the popups can be hidden and the lerper snapped
		// off-screen. The overlay is hidden two seconds later.
		thisGUI.SetActiveRecursively(true);
		taskPopupWindow.InstantHide();
		taskRejectPopupWindow.InstantHide();
		
		lerper.SnapToExit();
		yield return new WaitForSeconds(2f);
		overlay.gameObject.active = false;
	
		SetUnreadMessageDisplay();
		// AnyTasksNotFinished gives 0 when nothing is unfinished, and then a new message is
		// scheduled 15 seconds out. Otherwise the unfinished task must already have a phone
		// message, and DoubleCheckTaskHasGoneToPhone adds one if it does not.
		if(TasksControl.inst.AnyTasksNotFinished()==0)
			StartCoroutine(GetMessage(15));
		else
			StartCoroutine(DoubleCheckTaskHasGoneToPhone());

		// Check if something in progress, display that
		int inProgressTaskHistory = TasksControl.inst.FindTaskInProgress();
		// A positive task-history ID means a task is running, so its countdown resumes.
		if(inProgressTaskHistory > 0)
		{
			StartCoroutine(ActivatePhoneCountdown(inProgressTaskHistory));
		}
		// Index 0 is the single task view. DisplayPhone checks whether it is active to choose
		// which screen to reopen.
		singleMessageObjects[0].SetActiveRecursively(false);
	}
	

	/// <summary>
	/// This coroutine shares its name with the field getters below but takes only a delay. It polls
	/// once a second until PlayerPrefs "DisplayedIntroductionTip" is non-zero. If it had to wait,
	/// it uses Statics.firstMessageWait in place of delayTime. Next it waits for the main
	/// navigation to be displayed, then 1.5 s more. Example: flag already set and delayTime 15
	/// gives 15 s, then the wait for the navigation, then 1.5 s.
	/// </summary>
	public virtual IEnumerator  GetMessage ( int delayTime  ){
		bool firstMessage = false;
		while(PlayerPrefs.GetInt("DisplayedIntroductionTip") == 0)
		{
			firstMessage = true;
			yield return new WaitForSeconds(1);	
		}
		if(firstMessage)
			yield return new WaitForSeconds(Statics.firstMessageWait); // Delay bit longer on first message	
		else
			yield return new WaitForSeconds(delayTime);	

		while(!MainGUINavigation.inst.isDisplayed)
			yield return null;
		yield return new WaitForSeconds(1.5f);		
		// Checked again, because a task may have started during the waits above.
		if(TasksControl.inst.AnyTasksNotFinished()==0)
			StartCoroutine(AddNewMessage());

	}
	
	
	/// <summary>
	/// Ignored while the lerper is moving. If the single task view is closed, paging is reset, the
	/// clock starts, the phone slides in showing "loading" with the lists hidden, and
	/// PollPhoneInPlace fills the list once the phone is in place. If the task view is open, the
	/// phone reopens on it and only TaskMessageLayout's scroller restarts.
	/// </summary>
	public virtual void  DisplayPhone (){
		if(lerper.GetLerping() == false)
		{
		  // Only open/close phone screen if it has fully in place
		
			// If task not being displayed, set to message screen. Otherwise,hide and display last screen
			if(!singleMessageObjects[0].active)
			{
				pagesOfMessagesRequested = 1;
				isPhoneOpen = true;
				// Started on TimeDisplay's own instance, so that object owns the coroutine, not
				// this one.
				TimeDisplay.inst.StartCoroutine(TimeDisplay.inst.StartUpdatingTimeDisplay(phoneTimeText));

				// Snapping to the exit point first means the enter lerp always starts from
				// off-screen.
				lerper.SnapToExit();
				lerper.EnterLerp();
				loadingTextObject.active = true;
				overlay.gameObject.active = true;
				taskPopupWindow.InstantHide();
				taskRejectPopupWindow.InstantHide();
				itemScroller.gameObject.SetActiveRecursively(false);			
				singleMessageObjects[0].SetActiveRecursively(false);
				singleMessageObjects[1].SetActiveRecursively(false);
				noMessagesTextObject.active = false;

				StartCoroutine(PollPhoneInPlace());
			
			}
			else
			{
				TaskMessageLayout.inst.StartScroller();
				overlay.gameObject.active = true;
				lerper.SnapToExit();
				lerper.EnterLerp();
			}

			
		}	
		
	}

	/// <summary>
	/// Polls in steps of lerpTime plus 0.2 s, not every frame.
	/// </summary>
	public virtual IEnumerator  PollPhoneInPlace (){
		while(lerper.GetLerping())
		{
			yield return new WaitForSeconds(lerper.lerpTime);	
			yield return new WaitForSeconds(0.2f);	
		}
		// The phone may have been turned off during the slide, and then nothing is built.
		if(isPhoneOpen)
		{	
			itemScroller.gameObject.SetActiveRecursively(true);				
		
			// DisplayMessages runs first. The scroller is activated before it, because
			// SetupMessages builds nothing unless the scroller object is active.
			DisplayMessages();
			FilterMessageDisplay(currentFilterType);
			loadingTextObject.active = false;	

		
			// The "no messages" text depends on the total record count, not on the current filter.
			if(dbInterface.GetTotalRecords() == 0)
				noMessagesTextObject.active = true;	
		}
	}
	
	/// <summary>
	/// Enables only the overlay's Renderer component. Its GameObject's active state stays as it is.
	/// </summary>
	public virtual void  TipClosed (){
		overlay.enabled = true;
	}

	
	/// <summary>
	/// Ignored mid-lerp. isPhoneOpen is cleared at once, so PollPhoneInPlace and a waiting
	/// AddNewMessage see the phone as closed. The scrollers are reset now and again in
	/// DelayTurnOff.
	/// </summary>
	public virtual void  TurnOffPhone (){
		if(lerper.GetLerping() == false)
		{
			
			MainGUINavigation.inst.MenuClosed();
			itemScroller.SnapToElement(0);
			itemScroller.StopScroller();	
			TaskMessageLayout.inst.ResetScroller();
			
			StartCoroutine(DelayTurnOff());
			isPhoneOpen = false;

		}	
		
	}
	
	/// <summary>
	/// The overlay stays visible until the slide-out has had lerpTime to finish.
	/// </summary>
	IEnumerator  DelayTurnOff (){
		lerper.ExitLerp();		
		yield return new WaitForSeconds(lerper.lerpTime);		
		overlay.gameObject.active = false;	
		isPhoneOpen = false;		
		itemScroller.SnapToElement(0);
		itemScroller.StopScroller();
		TaskMessageLayout.inst.ResetScroller();
		
	}

	
	/// <summary>
	/// Returns the input unchanged when the scroller object is inactive. Otherwise it fetches the
	/// record IDs for the filter, builds previews for the empty slots up to the page cap, and
	/// rebuilds itemScroller.buttons. The caller stores the returned array back into its cache.
	/// </summary>
	public virtual Array  SetupMessages ( MessageFilterTypes filterType  ,  Array filteredPreviewMessages  ){
		if(itemScroller.transform.gameObject.active)
		{
			int j = 0;
			int messageID = 0;		
			Array tableIDs = new Array();
			if(filterType == MessageFilterTypes.all)
				tableIDs = dbInterface.GetAllRecordIDs();
			else
			{
				// A filter other than all, task or tip leaves findType at 0.
				int findType =0;
				switch(filterType)
				{
					case MessageFilterTypes.task:
						findType = (int)MessageTypes.task;
					break;
					case MessageFilterTypes.tip:
						findType = (int)MessageTypes.tip;
					break;					
				}
				tableIDs = dbInterface.GetRecordIDsWhere((PhoneMessageFields.typeID).ToString(), findType+"");
			}	
			int i = 0;
			// Reverses the ID list in place, so the record returned last is shown first. The bound
			// n*0.5-0.6 gives floor(n/2) swaps. For n=5 it is 1.9, so i runs 0 and 1, swapping 0
			// with 4 and 1 with 3. For n=1 it is -0.1, so there is no swap.
			for(i = 0; i < (tableIDs.length*0.5f-0.6f); i++) // About 1/2 number of messages
			{
				// Invert list so that ids match the list of where we are in terms list of messages
				int lastIndex = tableIDs.length -1-i;
				var lastID = tableIDs[lastIndex]; // Store last elem closest end looking for 
				tableIDs[lastIndex] = tableIDs[i]; // set the list value at that index to the  
				tableIDs[i] = lastID;
			}
			// Example: one page with messagesPerLoad 10. With 14 IDs, 10 are built and "request
			// more" is shown. With 8 IDs, the cap drops to 8 and the button is hidden.
			int maxMessages = pagesOfMessagesRequested * messagesPerLoad;
			bool displayRequestMore = false;
		

			if(maxMessages < tableIDs.length)
				displayRequestMore = true;
			else
				maxMessages = tableIDs.length;
			
			// Sort out input array for amount of messages
				if(tableIDs.length > filteredPreviewMessages.length)
				{
					int elementsToPush = tableIDs.length - filteredPreviewMessages.length;
				
				
				
					for( i = 0; i < elementsToPush; i++)
					{
						filteredPreviewMessages.Push(null);
					}
	
					for( i =filteredPreviewMessages.length-1-elementsToPush; i > -1; i--)
					{
						filteredPreviewMessages[i+elementsToPush] = filteredPreviewMessages[i]; // Shift array forward to set at front
					}
					for( i =0; i < elementsToPush; i++)
					{
						filteredPreviewMessages[i] = null;
					}
				}
			
			
			// Fill out array with messages
			for(i = 0; i < maxMessages; i++)
			{
				// Slots that already hold a GameObject are reused as they are. Their read and
				// status display is refreshed by UpdatePhoneMessage, not here.
				if(!(filteredPreviewMessages[i] as GameObject))
				{
					GameObject previewObject = (GameObject)Instantiate(messageObject);
					
					PhoneGUIMessagePreview previewScript = previewObject.GetComponent("PhoneGUIMessagePreview") as PhoneGUIMessagePreview;
					messageID = UnityBuiltins.parseInt(tableIDs[i] + "");
				
			// Display or hide elements depending on read message value
					bool isRead = false;
					// isRead holds whether the message was read (field 1):
					// SetupPhoneMessage takes it as its read flag and hides the unread mark.
					if(GetMessage(messageID,PhoneMessageFields.read, intType) == 1)
						isRead = true;
					// A task message's linkedID is a task-history row. A tip message's linkedID is
					// a tip ID, so only non-tips look up a task status.
					MessageTypes messageType = (MessageTypes)GetMessage(messageID,PhoneMessageFields.typeID, intType);
					int linkedID = GetMessage(messageID,PhoneMessageFields.linkedID, intType);
					TaskStatuses taskStatus = default(TaskStatuses);
					if(messageType != MessageTypes.tip)
						taskStatus = (TaskStatuses)TasksControl.inst.GetTaskHistory(linkedID, TaskHistoryFields.taskStatus, intType);
			// Get info for single message
					string taskType = null;
					string taskTitle = null;
					string taskDescription = null;
					int taskAllocatedTime = 0;
					int taskHistoryID = 0;
					if(messageType == MessageTypes.tip)
					{
						// For tips the tip ID stands in for taskHistoryID, so the check before
						// SetupPhoneMessage passes when the tip ID is positive.
						taskHistoryID = linkedID;
						taskType = "Tip";
						taskTitle = PhoneTipsControl.inst.GetTip(linkedID,TipFields.title, stringType);
						taskDescription = PhoneTipsControl.inst.GetTip(linkedID,TipFields.description, stringType);
					}
					else
					{			
						// Despite its name, this reads the history row's taskID field, and that
						// value keys the GetTask lookups below.
						taskHistoryID = TasksControl.inst.GetTaskHistory(linkedID,TaskHistoryFields.taskID,intType);
						TaskTypes taskTypeIndex = (TaskTypes)TasksControl.inst.GetTask(taskHistoryID,TaskFields.typeID,intType);
						switch(taskTypeIndex)
						{
							case TaskTypes.film:
								taskType = "Film Audition";
							break;
							case TaskTypes.bonus:
								taskType = "Follow On Task";
							break;
							case TaskTypes.recurring:
								taskType = "One Off Task";
							break;
						
						}
		
			
						taskTitle = TasksControl.inst.GetTask(taskHistoryID,TaskFields.title,stringType);
						taskDescription = TasksControl.inst.GetTask(taskHistoryID,TaskFields.description,stringType);
						taskAllocatedTime = TasksControl.inst.GetTask(taskHistoryID,TaskFields.trainingTime,intType);
					}
					// Shorten message to 75 chars
				
					if(taskDescription.Length > 75)
					{
						// Starts null. C# concatenation treats null as empty, so the first +=
						// gives just that character.
						string shortenedDescription = null;
						for( j = 0; j < 75; j++)
						{
							shortenedDescription += taskDescription[j];					
						}
						shortenedDescription += ".";
						shortenedDescription += ".";
						shortenedDescription += ".";
						taskDescription = shortenedDescription;
					}
				
					if(previewScript && taskHistoryID > 0)
						previewScript.SetupPhoneMessage(this.gameObject, messageID, messageType,linkedID,taskType,taskTitle,taskDescription,taskStatus, isRead);		
					filteredPreviewMessages[i] = previewScript.gameObject;
				}
			}
			
				// One scroller slot per preview, plus one for the request-more button when it is
				// shown.
				int extraButtons = maxMessages;
				if(displayRequestMore)
				{
					requestMoreMessagesButton.SetActiveRecursively(true);	
					extraButtons+=1;
				}
				else
					requestMoreMessagesButton.SetActiveRecursively(false);
					
				// Hide singles so they don't show up in the corners till scroller kicks in
				for(i = 0; i < itemScroller.buttons.Length; i++)
					itemScroller.buttons[i].transform.position = new Vector3(1000,1000,1000);
				
				// Each preview is parented under the scroller at its local origin before RunSetup
				// runs on the new array.
				itemScroller.buttons = new GameObject[extraButtons];
					
				for(i = 0; i < maxMessages; i++)
				{
					GameObject previewObject = filteredPreviewMessages[i] as GameObject;
			
					itemScroller.buttons[i] = previewObject;
					itemScroller.buttons[i].transform.parent = itemScroller.gameObject.transform;
					itemScroller.buttons[i].transform.localPosition = new Vector3(0,0,0);
				}
			// After the loop, i equals maxMessages, which is exactly the extra last slot.
			if(displayRequestMore)
			{
				// Add the request more item at end
				itemScroller.buttons[i] = requestMoreMessagesButton;
				itemScroller.buttons[i].transform.parent = itemScroller.gameObject.transform;
				itemScroller.buttons[i].transform.localPosition = new Vector3(0,0,0);
			}
		
	
				
			itemScroller.RunSetup();
			itemScroller.running = true;
		}
		return filteredPreviewMessages;		
	}
	
	/// <summary>
	/// Rebuilds the current filter with one more page. The scroller's local position is saved and
	/// restored around the rebuild, so the view stays where the user was.
	/// </summary>
	public virtual void  DisplayMoreMessages (){
		pagesOfMessagesRequested += 1;
		Vector3 lastItemScollerPosition = itemScroller.gameObject.transform.localPosition;
		switch(currentFilterType)
		{
			case MessageFilterTypes.all:
				currentPreviewMessages = SetupMessages(currentFilterType,currentPreviewMessages);
			break;
			case MessageFilterTypes.task:
				currentTaskMessages = SetupMessages(currentFilterType,currentTaskMessages);
			break;
			case MessageFilterTypes.tip:
				currentTipMessages = SetupMessages(currentFilterType , currentTipMessages);
			break;
		}
		itemScroller.gameObject.transform.localPosition = lastItemScollerPosition;		
	}
	

	
	/// <summary>
	/// GetUnreadMessages marks some records read as a side effect, so updating the badge can change
	/// stored data.
	/// </summary>
	public virtual void  SetUnreadMessageDisplay (){
		int unreadMessages = GetUnreadMessages().length;
		if(unreadMessages > 0)
		{
			unreadMessageRenderer.enabled = true;
			unreadMessagesText.Text =  unreadMessages + "";
		}
		else
		{
			unreadMessageRenderer.enabled = false;			
			unreadMessagesText.Text = "";						
		}
	}
	
	
	public virtual void  FilterDisplayedMessages ( MessageFilterTypes filterType  ){
		FilterMessageDisplay(filterType);		
	}
	
	
	/// <summary>
	/// Always returns null. The rebuilt array is kept in the matching cache field, and paging
	/// restarts at page 1.
	/// </summary>
	public virtual Array  FilterMessageDisplay ( MessageFilterTypes filterType  ){
		pagesOfMessagesRequested = 1;
		currentFilterType = filterType;
		switch(filterType)
		{
			case MessageFilterTypes.all:
				currentPreviewMessages = SetupMessages(filterType,currentPreviewMessages);
			break;
			case MessageFilterTypes.task:
				currentTaskMessages = SetupMessages(filterType,currentTaskMessages);
			break;
			case MessageFilterTypes.tip:
				currentTipMessages = SetupMessages(filterType , currentTipMessages);
			break;
		}
		return null;
	}

	
	/// <summary>
	/// Only an in-progress task history may go on. The accept popup appears only when
	/// HappinessClass reports minimum task happiness; otherwise the block tip shows. Any other
	/// status shows the out-of-time tip.
	/// </summary>
	public virtual void  TaskAccepted ( int messageID  ){
		int linkedID = GetMessage(messageID, PhoneMessageFields.linkedID, intType);
		chosenTaskID = linkedID;
		TaskStatuses taskStatus = (TaskStatuses)TasksControl.inst.GetTaskHistory(chosenTaskID,TaskHistoryFields.taskStatus,intType);
		if(taskStatus == TaskStatuses.inProgress)
		{
			if(HappinessClass.instance.GotMinimumTaskHappiness() == true)
				taskPopupWindow.Display();
			else
				TipsHandler.inst.DisplayTip(TipTypes.blockTask);
			
		}
		else	
		{
			TipsHandler.inst.DisplayTip(TipTypes.taskOuttaTime);
		}
	}
	
	/// <summary>
	/// The status is read again, because it may have changed since TaskAccepted showed the popup.
	/// </summary>
	public virtual void  GoToTask (){
		TaskStatuses taskStatus = (TaskStatuses)TasksControl.inst.GetTaskHistory(chosenTaskID,TaskHistoryFields.taskStatus,intType);
		if(taskStatus == TaskStatuses.inProgress)
		{

			TasksControl.inst.GoToTask(chosenTaskID);
			TaskMessageLayout.inst.ResetScroller();
			taskPopupWindow.Hide();
			
			TurnOffPhone();
		}
		else
		{
			taskPopupWindow.InstantHide();
			TipsHandler.inst.DisplayTip(TipTypes.taskOuttaTime);
		}
	}

	/// <summary>
	/// Same status gate as TaskAccepted but without the happiness check. Rejection still needs
	/// ConfirmRejection.
	/// </summary>
	public virtual void  TaskRejected ( int messageID  ){
		int linkedID = GetMessage(messageID, PhoneMessageFields.linkedID, intType);
		chosenTaskID = linkedID;			
		TaskStatuses taskStatus = (TaskStatuses)TasksControl.inst.GetTaskHistory(chosenTaskID,TaskHistoryFields.taskStatus,intType);
		if(taskStatus == TaskStatuses.inProgress)
		{
	
			taskRejectPopupWindow.Display();	
		}
		else
		{
			TipsHandler.inst.DisplayTip(TipTypes.taskOuttaTime);
		}
	}
	
	/// <summary>
	/// Rejects only a task still in progress, then closes the phone and plays the "jobFailed"
	/// feedback state before idle. Otherwise the popup closes with the out-of-time tip.
	/// </summary>
	public virtual void  ConfirmRejection (){
		TaskStatuses taskStatus = (TaskStatuses)TasksControl.inst.GetTaskHistory(chosenTaskID,TaskHistoryFields.taskStatus,intType);
		Debug.Log("We're rejecting and the task status is - " + taskStatus);
		if(taskStatus == TaskStatuses.inProgress)
		{
			TasksControl.inst.RejectTask(chosenTaskID);
			TaskMessageLayout.inst.ResetScroller();
			TurnOffPhone();
			StatesManager.instance.RunFeedbackState("jobFailed", StatesManager.instance.idle);
		}
		else
		{
			taskRejectPopupWindow.InstantHide();
			TipsHandler.inst.DisplayTip(TipTypes.taskOuttaTime);
		}	
	}
	
	/// <summary>
	/// Takes a task ID straight through to TasksControl, not a message ID.
	/// </summary>
	public virtual void  TaskDeclined ( int taskID  ){
			TasksControl.inst.DeclineTask(taskID);
	}
	
	/// <summary>
	/// The stored value is turned into a string and parsed as an int.
	/// </summary>
	public virtual int  GetMessage ( int messageID , PhoneMessageFields field , int dataType  ){
		return UnityBuiltins.parseInt(dbInterface.GetValue(messageID, (int)field)+"");
	}
	
	/// <summary>
	/// Returns the stored value concatenated with an empty string.
	/// </summary>
	public virtual string GetMessage ( int messageID , PhoneMessageFields field , string dataType  ){
		return dbInterface.GetValue(messageID, (int)field)+"";
}	
	
	public virtual void  SetMessage ( int messageID , PhoneMessageFields field , object updatedValue  ){
		dbInterface.UpdateValue(messageID, (int)field, updatedValue);
	}
	
	/// <summary>
	/// Scans records whose deleted field is 0 and whose read field is 0. A record counts as unread
	/// only while its linked task history has status value 0. Any other status means the player has
	/// seen it, so the record is marked read. Tips are stored with read set to 1, so they normally
	/// skip this check.
	/// </summary>
	public virtual Array  GetUnreadMessages (){
		int i = 0;
		Array updatedList = dbInterface.GetRecordIDsWhere(PhoneMessageFields.deleted.ToString(), 0 + "");
		
		Array unreadList = new Array();		
		for(i = 0; i < updatedList.length; i++)
		{
			int thisID = UnityBuiltins.parseInt(updatedList[i]+"");
			if(GetMessage(thisID,PhoneMessageFields.read, intType) == 0)
			{
				int linkedID = GetMessage(thisID,PhoneMessageFields.linkedID,intType);
				if(TasksControl.inst.GetTaskHistory(linkedID, TaskHistoryFields.taskStatus,intType) == 0)  // Dont add unread ones the player has seen
					unreadList.Push(thisID);	
				else  // Now the player has seen the task they should be, so change to seen
					SetMessage(thisID,PhoneMessageFields.read, 1);	
			}
		}
		
		return unreadList;		
	}
	
	public virtual void  DeleteMessage ( int messageID  ){
	}

	/// <summary>
	/// The 0.1 s wait comes before reading the time left. The value reaches the countdown object
	/// through SendMessage("StartCountdown").
	/// </summary>
	public virtual IEnumerator  ActivatePhoneCountdown ( int taskHistoryID  ){
		yield return new WaitForSeconds(0.1f);		
		int taskTimeLeft = TasksControl.inst.GetTaskTimeLeft(taskHistoryID);
		phoneCountdownObject.SendMessage("StartCountdown",taskTimeLeft);		
	}
	
	/// <summary>
	/// The first time a message is opened, it is marked read and the badge updated. A task message
	/// also activates its task history and starts the countdown, and UpdatePhoneMessage is called
	/// for any type. The single view is then chosen by the message type's numeric value as an index
	/// into singleMessageObjects.
	/// </summary>
	public virtual void  MessagePressed ( int messageID  ){
		int linkedID = GetMessage(messageID, PhoneMessageFields.linkedID, intType);	
		MessageTypes messageType = (MessageTypes)GetMessage(messageID, PhoneMessageFields.typeID, intType);
		bool firstTimeRead = false;
		// If new message , set to read
		if(GetMessage(messageID, PhoneMessageFields.read, intType) == 0)
		{
			SetMessage(messageID, PhoneMessageFields.read, 1); 

			SetUnreadMessageDisplay();
			if(messageType == MessageTypes.task)
			{
				TasksControl.inst.ActivateTaskHistory(linkedID);
				StartCoroutine(ActivatePhoneCountdown(linkedID));
			}
			UpdatePhoneMessage(linkedID, TaskStatuses.inProgress);
			firstTimeRead = true;
		
		}
		
		
		DisplaySingleMessage(messageType);		
		string messageTitle = null;
		string subCategoryType = null;
		string messageContents = null;

		if(messageType == MessageTypes.tip)
		{	
			subCategoryType = "Tip";
			messageTitle = PhoneTipsControl.inst.GetTip(linkedID, TipFields.title, stringType);			
			messageContents =	PhoneTipsControl.inst.GetTip(linkedID, TipFields.description, stringType);
			
			PhoneTipMessageGUI tipMessageGUI = singleMessageObjects[(int)messageType].GetComponent("PhoneTipMessageGUI") as PhoneTipMessageGUI;
			tipMessageGUI.SetupTipMessage(messageID, subCategoryType,messageTitle, messageContents);
			Tracker.instance.Log("Phone tip read - " + messageTitle);
		}
		else
		{			
			int taskHistoryID = TasksControl.inst.GetTaskHistory(linkedID,TaskHistoryFields.taskID,intType);
			int taskType = TasksControl.inst.GetTask(taskHistoryID,TaskFields.typeID,intType);
			switch(taskType)
			{
				case (int)TaskTypes.film:
					subCategoryType = "Film Audition";
				break;
				case (int)TaskTypes.bonus:
					subCategoryType = "Follow On Task";
				break;
				case (int)TaskTypes.recurring:
					subCategoryType = "One Off Task";
				break;			
			}		
			messageTitle = TasksControl.inst.GetTask(taskHistoryID,TaskFields.title,stringType);
			
			PhoneTaskMessageGUI taskMessageGUI = singleMessageObjects[(int)messageType].GetComponent("PhoneTaskMessageGUI") as PhoneTaskMessageGUI;		
			
			messageContents = "BRIEF";
			messageContents += "\n";
			messageContents =	TasksControl.inst.GetTask(taskHistoryID,TaskFields.description,stringType);
			
			int silver = TasksControl.inst.GetTask(taskHistoryID,TaskFields.silver,intType);
			int gold = TasksControl.inst.GetTask(taskHistoryID,TaskFields.gold,intType);
			int xp = TasksControl.inst.GetTask(taskHistoryID,TaskFields.xp,intType);
			int taskTimeLeft = TasksControl.inst.GetTaskTimeLeft(linkedID);
			
			// On first read the history was just activated, so the task's full training time is
			// shown instead of the time left.
			if(firstTimeRead)
				taskTimeLeft = TasksControl.inst.GetTask(taskHistoryID,TaskFields.trainingTime,intType);			
			
			
			TaskStatuses taskStatus = (TaskStatuses)TasksControl.inst.GetTaskHistory(linkedID,TaskHistoryFields.taskStatus,intType);
			string reqs = TasksControl.inst.GetTask(taskHistoryID,TaskFields.reqs,stringType);
			taskMessageGUI.SetupTaskMessage(messageID, subCategoryType, messageTitle, messageContents, taskStatus,  silver,gold,  xp, taskTimeLeft, reqs);

		}
	
	}

	/// <summary>
	/// Waits until the phone is closed. Task types are tried in rotation, starting after the one
	/// stored in "LastTaskType" and ending with that type itself. Example: last film gives
	/// recurring, then bonus, then film. The first type that yields a task is stored, and setting i
	/// to Length ends the loop. A tip is tried afterwards either way.
	/// </summary>
	public virtual IEnumerator  AddNewMessage (){
		while(isPhoneOpen)
			yield return null;
		TaskTypes lastType = (TaskTypes)PlayerPrefs.GetInt("LastTaskType", 2);
		// If the stored value matches none of the three cases, the array keeps its default
		// entries.
		TaskTypes[] availableTaskTypes = new TaskTypes[3];
		switch(lastType)
		{
		case TaskTypes.film:
			availableTaskTypes[0] = TaskTypes.recurring;
			availableTaskTypes[1] = TaskTypes.bonus;
			availableTaskTypes[2] = TaskTypes.film;
			break;
		case TaskTypes.recurring:
			availableTaskTypes[0] = TaskTypes.bonus;
			availableTaskTypes[1] = TaskTypes.film;
			availableTaskTypes[2] = TaskTypes.recurring;
			break;
		case TaskTypes.bonus:
			availableTaskTypes[0] = TaskTypes.film;
			availableTaskTypes[1] = TaskTypes.recurring;
			availableTaskTypes[2] = TaskTypes.bonus;
			break;
		}
		int i =0;
		for(i = 0; i < availableTaskTypes.Length; i++)
		{
			if(AddNewTaskMessage(availableTaskTypes[i]))
			{
				PlayerPrefs.SetInt("LastTaskType", (int)availableTaskTypes[i]);
				i = availableTaskTypes.Length;					
			}
		}
		AddNewTipMessage();
		
	}
	
	/// <summary>
	/// A positive ID from the type-specific getter means a task was created. The message is then
	/// linked to GetLatestTaskHistory. The phone1 tip appears once, and PlayerPrefs records that it
	/// was shown.
	/// </summary>
	public virtual bool  AddNewTaskMessage ( TaskTypes taskType  ){
		bool addedTaskMessage = false;
		int taskHistoryID = -1;
		switch(taskType)
		{
			case TaskTypes.film:
				taskHistoryID = TasksControl.inst.GetNewTask();
			break;
			case TaskTypes.bonus:
				taskHistoryID = TasksControl.inst.GetNewBonusTask();
			break;
			case TaskTypes.recurring:
				taskHistoryID = TasksControl.inst.GetNewRecurringTask();
			break;
		}
		if(taskHistoryID > 0)
		{
			AddTaskToPhone(TasksControl.inst.GetLatestTaskHistory());
			addedTaskMessage = true;
			
			if(PlayerPrefs.GetInt("ReceivedFirstMessage", 0)==0)
			{
				TipsHandler.inst.DisplayTip(TipTypes.phone1);	
			
				PlayerPrefs.SetInt("ReceivedFirstMessage", 1);
			}
			StartCoroutine(DoubleCheckTaskHasGoneToPhone());
		}
		else
		{
			addedTaskMessage = false;
		}

		return addedTaskMessage;		
	}
	/// <summary>
	/// Plays a message sound, starts the phone button vibrating, fills the shared defaultValues
	/// template and adds a record from it. read 0 makes it count toward the badge. Fields not set
	/// here keep whatever defaultValues already holds.
	/// </summary>
	private void AddTaskToPhone(int taskHistoryID)
	{
		Controller.instance.PlayRdmAudioClip("message_alt",3,1);
		phoneButtonObject.SendMessage("StartVibrating");						
		int messageTypeIndex = (int)MessageTypes.task;	
		dbInterface.defaultValues[(int)PhoneMessageFields.typeID] = messageTypeIndex +"";
		dbInterface.defaultValues[(int)PhoneMessageFields.linkedID] = taskHistoryID +"";			
		dbInterface.defaultValues[(int)PhoneMessageFields.lastUpdate] = UnixTime.GetUnixTime() +"";
		dbInterface.defaultValues[(int)PhoneMessageFields.read] = 0+"";							
	
		dbInterface.AddDefaultRecord();
				
		SetUnreadMessageDisplay();		
	}
	
	/// <summary>
	/// One frame later, an unfinished task history that no record links to gets a message, so an
	/// unfinished task always ends up with a phone message.
	/// </summary>
	public virtual IEnumerator  DoubleCheckTaskHasGoneToPhone (){
		yield return null;
		int unfinishedTaskHistoryID =  TasksControl.inst.AnyTasksNotFinished();
		// Check tasks that are accepted, in progress don't have ONE OF FOUND MESSAGE AND IF NOT RESPOND
		if(unfinishedTaskHistoryID != 0)
		{		
			Array matchingPhoneMessages = dbInterface.GetRecordIDsWhere((PhoneMessageFields.linkedID).ToString(), unfinishedTaskHistoryID+"");	
			
			if(matchingPhoneMessages.length == 0)
				AddTaskToPhone(unfinishedTaskHistoryID);
		}
	}
	
		
	/// <summary>
	/// Adds a tip record only for a positive tip ID. Tips are stored already read, so they never
	/// raise the unread count, and the tip is logged in PhoneTipsHistory.
	/// </summary>
	public virtual void  AddNewTipMessage (){
		int newTipID = PhoneTipsControl.inst.GetNewTipID();
		if(newTipID > 0)
		{
			int messageTypeIndex = (int)MessageTypes.tip;
			dbInterface.defaultValues[(int)PhoneMessageFields.typeID] = messageTypeIndex +"";
			dbInterface.defaultValues[(int)PhoneMessageFields.linkedID] = newTipID +"";			
			dbInterface.defaultValues[(int)PhoneMessageFields.lastUpdate] = UnixTime.GetUnixTime() +"";
			dbInterface.defaultValues[(int)PhoneMessageFields.read] = 1+"";							
		
			dbInterface.AddDefaultRecord();
			PhoneTipsHistory.inst.RecordTipHistory(newTipID);			
			SetUnreadMessageDisplay();
		}
	}
	
	/// <summary>
	/// Marks the first record linked to the history read. It then updates the first matching task
	/// preview in the preview and task caches; setting i to the length ends that inner loop. A
	/// status other than in-progress stops the countdown and disables the script item, and the open
	/// view reacts after DelayTaskChange's wait.
	/// </summary>
	public virtual void  UpdatePhoneMessage ( int taskHistoryID , TaskStatuses taskStatus  ){
		Array phoneMessagesCorrespondingToThisMessage = dbInterface.GetRecordIDsWhere((PhoneMessageFields.linkedID).ToString(), taskHistoryID+"");		
		if(phoneMessagesCorrespondingToThisMessage.length > 0)
		{
			int tableIndex = UnityBuiltins.parseInt(phoneMessagesCorrespondingToThisMessage[0]+"");
			SetMessage(tableIndex, PhoneMessageFields.read, 1);

			int j;
			int i;
			// Take all to read
			Array[] allMessageTypes = {currentPreviewMessages,currentTaskMessages};
			
			for(j=0; j < allMessageTypes.Length; j++)
			{
				for(i = 0; i < allMessageTypes[j].length; i++)
				{
					GameObject thisObject = allMessageTypes[j][i] as GameObject;
					
					if(thisObject && thisObject.GetComponent(typeof(PhoneGUIMessagePreview)))
					{
						PhoneGUIMessagePreview thisPreview = thisObject.GetComponent(typeof(PhoneGUIMessagePreview)) as PhoneGUIMessagePreview;
				
						if(thisPreview.GetMessageType() == MessageTypes.task && taskHistoryID == thisPreview.GetTaskHistoryID())
						{
							thisPreview.UpdateTaskMessage(taskStatus);
							i = allMessageTypes[j].length;
						}
					}		
				}	
			}
			SetUnreadMessageDisplay();
			if(taskStatus != TaskStatuses.inProgress)
			{
				phoneCountdownObject.BroadcastMessage("StopCountdown");		
				InventoryControl.inst.DisableScriptItem();

			}
			StartCoroutine(DelayTaskChange(taskStatus));
		}
	}
	
	/// <summary>
	/// After 0.5 s, if the task view is still open and the task has ended, an out-of-time status is
	/// shown in the view; any other ended status closes it.
	/// </summary>
	public virtual IEnumerator  DelayTaskChange ( TaskStatuses taskStatus  ){
		yield return new WaitForSeconds(0.5f);	
		if(taskStatus != TaskStatuses.inProgress)	
		{
			if(singleMessageObjects[0].active)
			{
				if(taskStatus == TaskStatuses.outtaTime)
					singleMessageObjects[0].SendMessage("ChangeTaskStatus", taskStatus);
				else
					ExitMessage();
			}
		}
	}
	
	/// <summary>
	/// Returns from a single message to the list. The list comes back to x 0, the single views are
	/// hidden, and the scroller StopScroller halted is restarted.
	/// </summary>
	public virtual void  ExitMessage (){
		mainNavButtons.SetActiveRecursively(true);
		int i;
		Vector3 localPosition = messagesObject.transform.localPosition;
		localPosition.x = 0;
		messagesObject.transform.localPosition = localPosition;
		messageNavButton.SetActiveRecursively(false);
		mainScrollBar.SetActiveRecursively(true);
		for(i = 0; i < singleMessageObjects.Length; i++)
			if(singleMessageObjects[i])
				singleMessageObjects[i].SetActiveRecursively(false);	
		itemScroller.StartScroller();		
	}
	
	/// <summary>
	/// The list is moved to x -1000 instead of being deactivated, and its scroller is stopped. The
	/// view shown is indexed by the message type's numeric value.
	/// </summary>
	public virtual void  DisplaySingleMessage ( MessageTypes messageType  ){
		itemScroller.StopScroller();
		mainNavButtons.SetActiveRecursively(false);
		
		Vector3 localPosition = messagesObject.transform.localPosition;
		localPosition.x = -1000;
		messagesObject.transform.localPosition = localPosition;
		singleMessageObjects[(int)messageType].SetActiveRecursively(true);
		messageNavButton.SetActiveRecursively(true);
		mainScrollBar.SetActiveRecursively(false);		
	}
	
	/// <summary>
	/// Like ExitMessage, but it also activates messagesObject and does not restart the scroller;
	/// PollPhoneInPlace builds the list next.
	/// </summary>
	public virtual void  DisplayMessages (){
		int i;
		Vector3 localPosition = messagesObject.transform.localPosition;
		localPosition.x = 0;
		messagesObject.transform.localPosition = localPosition;
		mainNavButtons.SetActiveRecursively(true);		
		messagesObject.SetActiveRecursively(true);		
		mainScrollBar.SetActiveRecursively(true);
		
		for(i = 0; i < singleMessageObjects.Length; i++)
			if(singleMessageObjects[i])
				singleMessageObjects[i].SetActiveRecursively(false);		
		
	}
	
	/// <summary>
	/// Maps each field to its column name. An unknown field returns an error text instead of
	/// throwing.
	/// </summary>
	public virtual string GetFieldString ( PhoneMessageFields field  ){
		
			switch(field)
			{
			
				case PhoneMessageFields.id:					
					return "phonemessagesID";
				case PhoneMessageFields.typeID:					
					return "typeID";
				case PhoneMessageFields.linkedID:
					return "linkedID";
				case PhoneMessageFields.deleted:
					return "deleted";
				case PhoneMessageFields.read:
					return "read";
				case PhoneMessageFields.lastUpdate:
					return "lastUpdate";
				default:
					return "*field " + field + " in GetFieldString() function in *phone control* not found";
			
			
			}			
	}

	
	
	
	
	public virtual void  Main (){}
}
