/*
 * Checks a task's objectives against the player's current state, then plays the result back in a
 * results panel. Objectives arrive as one comma-separated string of type and requirement pairs.
 * EvaluateTask parses it, records a description and a percentage per requirement in shared arrays,
 * and returns whether all passed. DisplayTaskEvaluation must run after it, since it reads those
 * arrays to tick or cross checkboxes page by page and fill the status bar. HideTaskEvaluation
 * later reports the stored result to Controller and closes the panel. The other public methods
 * parse the same string format for descriptions, single lookups and availability checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

public class ObjectivesControl : MonoBehaviour {
	/// <summary>
	/// Set in Awake; a later Awake on another instance replaces it.
	/// </summary>
	[System.NonSerializedAttribute]
	public static ObjectivesControl inst;
	
	/// <summary>
	/// Split evenly across requirements in EvaluateTask. For example, 4 requirements earn 23.75
	/// each, so passing all of them fills the status bar to 95.
	/// </summary>
	private float mainRequirementsPercentage = 95;
	public int passPercentage = 90;
	
	public GameObject thisGUI;
	
	public GameObject shareButtons;
	
	public StatusBarChanger statusBar;
	public SpriteText[] objectivesDisplayTexts;
	public GameObject closeButton;
	public ScaleUpDown titleScaler;
	
	public GameObject completeTitle;
	public GameObject failedTitle;
	
	public SpriteText pageText;
	
	public CheckBox[] checkBoxes;
	
	public AudioClip passedAudio;
	public AudioClip failedAudio;
	public AudioClip barFillAudio;
	public AudioClip objectivePassedAudio;
	public AudioClip objectiveFailedAudio;
	
	/// <summary>
	/// Next free slot in the outcome arrays. RecordRequirementOutcome writes there and advances it;
	/// EvaluateTask resets it to 0 and trims the arrays to it.
	/// </summary>
	private int requirementOutcomesRecorded = 0;
	private string[] requirementOutcomesDescriptions = new string[0];
	/// <summary>
	/// A passed entry holds that requirement's share of 95; a failed one holds -1, which
	/// DisplayTaskEvaluation turns into a cross.
	/// </summary>
	private float[] requirementOutcomesPercentages = new float[0];
	/// <summary>
	/// Holds one entry per parsed pair and is never trimmed, so pairs skipped for an ID of -1 or
	/// lower stay true and cannot fail the task.
	/// </summary>
	private bool[] requirementsPassed = new bool[0];
	/// <summary>
	/// Set by DisplayTaskEvaluation and handed to Controller.ReturnFromJob in HideTaskEvaluation,
	/// so the display must have started before the hide.
	/// </summary>
	private bool passedLastTask;
	
	private string stringType;
	private string completedTaskTitle;
	
	void  Awake (){
		inst = this;
		shareButtons.active = true;
	}
	
	void  Start (){
		titleScaler.active = true;
	}
	
	void  Update (){
		if (Input.GetKeyDown(KeyCode.T))
			StartCoroutine(RunIt());
	}
	
	/// <summary>
	/// Debug path started by the T key in Update. It evaluates an empty objectives string, so the
	/// results arrays keep whatever an earlier evaluation left, and are empty before the first.
	/// </summary>
	public IEnumerator RunIt(){
		MainGUINavigation.inst.HideMainGUI();
		EnvControl.instance.StartCoroutine(EnvControl.instance.CloseCurtains("normal"));
		bool passedTask = EvaluateTask(string.Empty);
		yield return new WaitForSeconds(4);
		StartCoroutine(DisplayTaskEvaluation(passedTask, ("SOME TASK")));
	}
	
	/// <summary>
	/// Returns true only when no entry of requirementsPassed is false. A null or empty string skips
	/// parsing, so the arrays and the result come from the previous call.
	/// </summary>
	public bool EvaluateTask(string objectivesString){
		requirementOutcomesRecorded = 0;
		
		StatValueConverter statConverter = new StatValueConverter();
		
		if(!string.IsNullOrEmpty(objectivesString)){
			// Pairs are type then requirement: "Wear Hat,12,smart,High" gives 4 parts and 2
			// requirements. Integer division drops an odd trailing part, and a single part gives
			// no requirements and a true result.
			string[] splitObjectives = objectivesString.Split(","[0]);
			
			string[] objectiveTypes = new string[splitObjectives.Length / 2];
			string[] objectiveRequirement = new string[objectiveTypes.Length];
			
			int requirements = objectiveTypes.Length;
			
			float objectivePercentage = mainRequirementsPercentage / requirements;
			
			requirementOutcomesDescriptions = new string[requirements];
			requirementOutcomesPercentages = new float[requirements];
			requirementsPassed = new bool[requirements];
						
			for(int i = 0; i < requirementsPassed.Length; i++)
				requirementsPassed[i] = true;
			
			for(int j = 0; j < objectiveTypes.Length; j++){
				objectiveTypes[j] = splitObjectives[j * 2];
				objectiveRequirement[j] = splitObjectives[(j * 2) + 1];
			}
			
			for(int k = 0; k < objectiveTypes.Length; k++){
				stats theStat = new stats();
				if(objectiveTypes[k] == "Wear Suit")
					theStat = stats.currentOutfit;
				else if(objectiveTypes[k] == "Wear Hat")
					theStat = stats.currentHat;
				else if(objectiveTypes[k] == "Wear Mask")
					theStat = stats.currentMask;
				// Only the three Wear types are mapped to a stat above; the rest are told apart by
				// their type text in the default branch.
				switch(theStat){
				case stats.currentOutfit:
				case stats.currentHat:
				case stats.currentMask:
					// int.Parse throws a FormatException if the requirement is not a whole number.
					int purchasableID = int.Parse(objectiveRequirement[k]);
					// An ID of -1 or lower skips the requirement entirely. No outcome is recorded,
					// and the outcome arrays are cut to those recorded below.
					if(purchasableID > -1){
						string name = PurchasableDB.inst.GetValue(purchasableID, PurchasableFields.name, stringType);
						string objectiveDescription = "Wear the " + name;
						if(garsadex.inst.Get(theStat) == purchasableID){
							requirementsPassed[k] = true;
							RecordRequirementOutcome(objectiveDescription, objectivePercentage);
						} else {
							requirementsPassed[k] = false;
							RecordRequirementOutcome(objectiveDescription, -1);
						}
					}
					break;
				default:
					if(objectiveTypes[k] == "Read Book"){
						int bookID = int.Parse(objectiveRequirement[k]);
						if(bookID > -1){
							string bookName = PurchasableDB.inst.GetValue(bookID, PurchasableFields.name, stringType);
							if(ReadBooksControl.inst.HasReadRecently(bookID)){
								requirementsPassed[k] = true;
								RecordRequirementOutcome("Read " + bookName, objectivePercentage);
							} else {
								requirementsPassed[k] = false;
								RecordRequirementOutcome("Read " + bookName, -1);
							}
						}
					} else if(objectiveTypes[k] == "Read Script"){
						// The requirement text is not used here. The script ID comes from the
						// inventory, and because there is no -1 check an outcome is always
						// recorded.
						int scriptID = InventoryControl.inst.GetScriptID();
						string scriptName = InventoryDB.inst.GetValue(scriptID, InventoryFields.name, stringType);
						if(ReadBooksControl.inst.HasReadRecently(scriptID)){
							requirementsPassed[k] = true;
							RecordRequirementOutcome("Read " + scriptName, objectivePercentage);
						} else {
							requirementsPassed[k] = false;
							RecordRequirementOutcome("Read " + scriptName, -1);
						}
					} else {
						// Any other type must name a stats member, matched ignoring case, or
						// Enum.Parse throws. For "smart,High" the bar is 60, a stat of 60 or more
						// passes, and the row reads "High IQ". A tier word GetValueFromDescription
						// does not know gives 0.
						stats statType = (stats)System.Enum.Parse(typeof(stats), objectiveTypes[k], true);							
						int val = statConverter.GetValueFromDescription(objectiveRequirement[k]);
						// The cast truncates, so 59.9 counts as 59 and fails "High".
						int currentVal = (int)garsadex.inst.Get(statType);
						string theEnglish = ConvertStringToEnglish(statType.ToString());
						if(currentVal >= val){
							requirementsPassed[k] = true;
							RecordRequirementOutcome(objectiveRequirement[k] + " " + theEnglish, objectivePercentage);								
						} else {
							requirementsPassed[k] = false;
							RecordRequirementOutcome(objectiveRequirement[k] + " " + theEnglish , -1);
						}
					}
				break;
				}
			}
			// Trimming to the recorded count keeps skipped requirements out of the displayed rows
			// and the page count.
			System.Array.Resize(ref requirementOutcomesDescriptions, requirementOutcomesRecorded);
			System.Array.Resize(ref requirementOutcomesPercentages, requirementOutcomesRecorded);
			
		}
        bool percentRequirementsPassed = true;
		for(int i = 0; i < requirementsPassed.Length; i++)
			if(!requirementsPassed[i]){
				percentRequirementsPassed = false;
				// Setting i past the end stops the scan at the first failure.
				i = requirementsPassed.Length;
			}
		return percentRequirementsPassed;
	}
	
	/// <summary>
	/// Maps a stat's tier to a signed share: tier 2 gives 0, and each tier above or below adds or
	/// removes half the range. With a range of 10, a value of 85 is tier 4 and gives 10, while a
	/// value of 10 is tier 0 and gives -10.
	/// </summary>
	public float ConvertBasicStatValueToPercentage(stats statType, float individualBasicPercentageRange){
		StatValueConverter statConverter = new StatValueConverter();
		
		float valueFloat = garsadex.inst.Get(statType);
		
		int value = statConverter.GetTierFromValue(valueFloat);
		
		return (value - 2) * (individualBasicPercentageRange * 0.5f);
	}
	
	/// <summary>
	/// The arrays do not grow. EvaluateTask sizes them to the requirement count and records at most
	/// one outcome per requirement, so calls must stay within that size.
	/// </summary>
	public void RecordRequirementOutcome(string description, float percentage){
		requirementOutcomesDescriptions[requirementOutcomesRecorded] = description;
		requirementOutcomesPercentages[requirementOutcomesRecorded] = percentage;
		requirementOutcomesRecorded++;
	}
	
	/// <summary>
	/// Coroutine that shows the outcomes EvaluateTask left, checkBoxes.Length rows per page, and
	/// stores passed for HideTaskEvaluation. objectivesDisplayTexts needs at least as many entries
	/// as checkBoxes.
	/// </summary>
	public IEnumerator DisplayTaskEvaluation(bool passed, string taskTitle){
		passedLastTask = passed;
		completeTitle.renderer.enabled = passed;
		failedTitle.renderer.enabled = !passed;
		thisGUI.SetActiveRecursively(true);
		ScaleUpDown thisGUIScaler = (ScaleUpDown) thisGUI.GetComponent("ScaleUpDown");
		thisGUIScaler.SnapToTargetScale();
		thisGUIScaler.ScaleToOriginal();
		titleScaler.SnapToTargetScale();
		statusBar.SnapStatusBarValue(0);
		shareButtons.SetActiveRecursively(false);
		closeButton.SetActiveRecursively(false);
		
		float totalRequirements = requirementOutcomesDescriptions.Length;
		float totalDisplayed = checkBoxes.Length;
		
		float percentPerPage = totalRequirements / totalDisplayed;
		float totalPercentage = 0;
		
		// For example, 7 outcomes over 3 boxes make 3 pages, the last showing one row. With no
		// outcomes the page loop is skipped and the page text stays empty.
		int totalPages = (int)Mathf.Ceil(totalRequirements / totalDisplayed);
		
		Debug.Log("Total page float - " + totalPages);
		
		pageText.Text = string.Empty;
		
		for(int i = 0; i < totalPages; i++){
			int increment = (int)(i * totalDisplayed);
			int j;
			int k = i + 1;
			// Every slot is cleared first so rows from the previous page do not remain on a
			// shorter last page.
			for(j = 0; j < totalDisplayed; j++){
				objectivesDisplayTexts[j].Text = string.Empty;
				objectivesDisplayTexts[j].renderer.enabled = false;
				checkBoxes[j].gameObject.renderer.enabled = false;
				checkBoxes[j].EmptyCheckBox();
			}
			
			pageText.Text = "Page " + k + " of " + totalPages;
			
			thisGUI.BroadcastMessage("SnapToTargetColor");
			
			yield return null;
			
			thisGUI.BroadcastMessage("FadeToOriginal");
			
			// k was the 1-based page number for the label; from here it indexes the page's first
			// outcome. Page i = 1 with 3 boxes starts at outcome 3.
			k = increment;
			for(j = 0;j < totalDisplayed; k++, j++){
				if(k < totalRequirements){
					objectivesDisplayTexts[j].Text = requirementOutcomesDescriptions[k];
					objectivesDisplayTexts[j].renderer.enabled = true;
					checkBoxes[j].gameObject.renderer.enabled = true;
				}
			}
			
			yield return new WaitForSeconds(0.5f);
			
			k = increment;
			for(j = 0; j < totalDisplayed; k++, j++){
				if(k < totalRequirements){
					yield return new WaitForSeconds(0.75f);
					
					// -1 or lower marks a failed requirement; any other value ticks.
					if(requirementOutcomesPercentages[k] <= -1)
						checkBoxes[j].CrossCheckBox();
					else checkBoxes[j].TickCheckBox();
							
					if(requirementOutcomesPercentages[k] > 0){
						AudioHandler.inst.PlayAudio(barFillAudio, 0.5f);
						if(objectivePassedAudio != null)
							AudioHandler.inst.PlayAudio(objectivePassedAudio, 0.5f);
					}
					else if(objectiveFailedAudio != null)
						AudioHandler.inst.PlayAudio(objectiveFailedAudio, 0.5f);
					
					// Failed rows add -1, so the bar shows the passed shares minus one per
					// failure. With two requirements, one pass and one fail end at 46.5.
					totalPercentage += requirementOutcomesPercentages[k];
					statusBar.SetStatusBarValue(totalPercentage);
				}
			}
			
			// The panel's parent fades out only between pages; the last page stays up for the
			// result.
			if(i < totalPages - 1){
				yield return new WaitForSeconds(0.75f);
				thisGUI.transform.parent.BroadcastMessage("FadeFromOriginal");
				yield return new WaitForSeconds(0.75f);
			}
		}
		
		titleScaler.ScaleToOriginal();
		
		if(passed)
			AudioHandler.inst.PlayAudio(passedAudio, 0.5f);
		else AudioHandler.inst.PlayAudio(failedAudio, 0.5f);
		
		// Currency is shown only on a pass, unlocked a second later and hidden three seconds after
		// that.
		if(passed){
			MainGUINavigation.inst.DisplayCurrency();
			yield return new WaitForSeconds(1);
			CurrencyControl.inst.UnlockGUI();
			yield return new WaitForSeconds(3);
			MainGUINavigation.inst.HideCurrency();
		}
		
		yield return new WaitForSeconds(1);
		
		// Share buttons appear only on a pass, after the task title is handed to SharingControl.
		if(passed){
			SharingControl.inst.SetCompletedTaskTitle(taskTitle);
			shareButtons.SetActiveRecursively(true);
			ScaleUpDown shareScaler = (ScaleUpDown) shareButtons.GetComponent("ScaleUpDown");
			shareScaler.SnapToTargetScale();
			shareScaler.ScaleToOriginal();
		}
		
		closeButton.SetActiveRecursively(true);
		ScaleUpDown closeScaler = (ScaleUpDown) closeButton.GetComponent("ScaleUpDown");
		closeScaler.SnapToTargetScale();
		closeScaler.ScaleToOriginal();
	}
	
	public void HideTaskEvaluation(){
		Controller.instance.ReturnFromJob(passedLastTask);
		EnvControl.instance.StartCoroutine(EnvControl.instance.OpenCurtains());
		StartCoroutine(DelayHide());
		PhoneControl.inst.StartCoroutine(PhoneControl.inst.GetMessage(Statics.newMessageWait));
	}
	
	private IEnumerator DelayHide(){
		ScaleUpDown thisGUIScaler = (ScaleUpDown) thisGUI.GetComponent("ScaleUpDown");
		thisGUIScaler.ScaleFromOriginal();
		// Waiting scaleTime lets the scale-down finish before the panel is deactivated.
		yield return new WaitForSeconds(thisGUIScaler.scaleTime);
		thisGUI.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Builds one newline-terminated line per objective; Wear and Read Book entries with an ID of
	/// -1 or lower are left out. Unlike EvaluateTask, Read Script uses the requirement text as the
	/// name. Stat types keep their requirement word, so "smart,High" becomes "High IQ".
	/// </summary>
	public string ConvertObjectiveString(string objectivesString){
		if(!string.IsNullOrEmpty(objectivesString)){
			string[] splitObjectives = objectivesString.Split(","[0]);
			
			string[] objectiveTypes = new string[splitObjectives.Length / 2];
			string[] objectiveRequirement = new string[objectiveTypes.Length];
			
			for(int i = 0; i < objectiveTypes.Length; i++){
				objectiveTypes[i] = splitObjectives[i * 2];
				objectiveRequirement[i] = splitObjectives[(i * 2) + 1];
			}
			
			string allDescription = string.Empty;
			
			for(int i = 0; i < objectiveTypes.Length; i++){
				if(objectiveTypes[i] == "Wear Suit" || objectiveTypes[i] == "Wear Hat" || objectiveTypes[i] == "Wear Mask"){
					int purchaseID = int.Parse(objectiveRequirement[i]);
					if(purchaseID > -1){
						string name = PurchasableDB.inst.GetValue(purchaseID, PurchasableFields.name, stringType);
						allDescription = allDescription + "Wear the " + name + "\n";
					}
				} else if(objectiveTypes[i] == "Read Book"){
					int bookID = int.Parse(objectiveRequirement[i]);
					if(bookID > -1){
						string name = PurchasableDB.inst.GetValue(bookID, PurchasableFields.name, stringType);
						allDescription = allDescription + "Read " + name + "\n";
					}
				} else if(objectiveTypes[i] == "Read Script"){
					string name = objectiveRequirement[i];
					allDescription = allDescription + "Read " + name + " (check your library for script)" + "\n";
				} else {
					string stat = ConvertStringToEnglish(objectiveTypes[i]);
					allDescription = allDescription + objectiveRequirement[i] + " " + stat + "\n";
				}
			}
			
			return allDescription;	
		} else return string.Empty;
	}
	
	/// <summary>
	/// Returns a two-item UnityScript Array of type and requirement for the pair at objectiveID. It
	/// returns an empty Array when the string is empty, the ID is past the last pair or that type
	/// is empty. For example, ID 1 of "Wear Hat,12,smart,High" gives smart and High.
	/// </summary>
	public Array GetSingleObjective(int objectiveID, string objectivesString){
		Array objectiveParams = new Array();
		
		if(!string.IsNullOrEmpty(objectivesString)){
			string[] splitObjectives = objectivesString.Split(","[0]);
			
			string[] objectiveTypes = new string[splitObjectives.Length / 2];
			string[] objectiveRequirement = new string[objectiveTypes.Length];
			
			for(int i = 0; i < objectiveTypes.Length; i++){
				objectiveTypes[i] = splitObjectives[i * 2];
				objectiveRequirement[i] = splitObjectives[(i * 2) + 1];
			}
			
			if(objectiveID < objectiveTypes.Length && objectiveTypes[objectiveID] != string.Empty)
				objectiveParams = new Array(new object[]{objectiveTypes[objectiveID], objectiveRequirement[objectiveID]});
		}
		
		return objectiveParams;
	}
	
	/// <summary>
	/// Matching is case-sensitive, so only "smart" becomes "IQ"; any other text is returned
	/// unchanged.
	/// </summary>
	public string ConvertStringToEnglish(string s){
		switch(s){
		case "smart":
			return "IQ";
		default:
			return s;
		}
	}
	
	/// <summary>
	/// Returns false for a null or empty string, or at the first Wear or Read Book ID of 0 or more
	/// that PurchasableDB reports unavailable. Stat and Read Script entries are never checked, and
	/// IDs of -1 or lower pass.
	/// </summary>
	public bool CheckValidTask(string objectivesString){
		bool taskOkay = true;
		
		if(!string.IsNullOrEmpty(objectivesString)){
			string[] splitObjectives = objectivesString.Split(","[0]);
			
			string[] objectiveTypes = new string[splitObjectives.Length / 2];
			string[] objectiveRequirement = new string[objectiveTypes.Length];
			
			for(int i = 0; i < objectiveTypes.Length; i++){
				objectiveTypes[i] = splitObjectives[i * 2];
				objectiveRequirement[i] = splitObjectives[(i * 2) + 1];
			}
			
			for(int i = 0; i < objectiveTypes.Length; i++){
				if(objectiveTypes[i] == "Wear Suit" || objectiveTypes[i] == "Wear Hat" || objectiveTypes[i] == "Wear Mask"){
					int purchaseID = int.Parse(objectiveRequirement[i]);
					if(purchaseID > -1 && !PurchasableDB.inst.IsPurchasableAvailable(purchaseID)){
						i = objectiveTypes.Length;
						taskOkay = false;
					}
				} else if(objectiveTypes[i] == "Read Book"){
					int bookID = int.Parse(objectiveRequirement[i]);
					if(bookID > -1 && !PurchasableDB.inst.IsPurchasableAvailable(bookID)){
						i = objectiveTypes.Length;
						taskOkay = false;
					}
				}
			}
		} else taskOkay = false;
		
		return taskOkay;
	}
}
