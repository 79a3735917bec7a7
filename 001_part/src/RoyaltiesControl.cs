/*
 * Pays out task royalties in silver over time. After a 20 second start delay,
 * MonitorRoyaltyPayments loops forever, walking the successful task history every paymentFrequency
 * seconds. Each task whose royaltiesDelay has passed since completion and which still has
 * royalties left gets part of them paid, with a pop-up shown for three seconds. The remainder is
 * stored back on the task, so later passes pay from what is left.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class RoyaltiesControl : MonoBehaviour {
	[System.NonSerializedAttribute]
	public static RoyaltiesControl inst;
	
	private float royaltiesPercentage = 0.5f;
	/// <summary>
	/// Seconds between scans; StartMonitoringRoyalties also waits this long before restarting the
	/// loop.
	/// </summary>
	private int paymentFrequency = 300;
	private float lowestRoyaltyPayment = 10;
	
	public GameObject royaltiesPop;
	private LerpObjectPos popLerper;
	
	private int intType;
	private string stringType;

	void Awake(){
		inst = this;
	}
		
	IEnumerator Start () {
		popLerper = (LerpObjectPos) royaltiesPop.GetComponent("LerpObjectPos");
		yield return null;
		// The pop-up is snapped to its exit position one frame after its LerpObjectPos is fetched.
		popLerper.SnapToExit();
		
		yield return new WaitForSeconds(20);
		
		StartCoroutine("MonitorRoyaltyPayments");
	}
	
	public void StopMonitoringRoyalties(){
		StopCoroutine("MonitorRoyaltyPayments");
		StopCoroutine("StartMonitoringRoyalties");
	}
	
	public IEnumerator StartMonitoringRoyalties(){
		yield return new WaitForSeconds(paymentFrequency);
		
		StartCoroutine("MonitorRoyaltyPayments");
	}
	
	public IEnumerator MonitorRoyaltyPayments(){
		while(true){
			int i;
			Array successfulTasks = TasksControl.inst.GetSuccessfulTasks();
			
			for(i = 0; i < successfulTasks.length; i++){
				int taskHistoryID = int.Parse(successfulTasks[i].ToString());
				
				int dateCompleted = TasksControl.inst.GetTaskHistory(taskHistoryID, TaskHistoryFields.dateCompleted, intType);
				
				// A completed task pays nothing until royaltiesDelay seconds have passed since its
				// completion time.
				if(UnixTime.GetUnixTime() >= dateCompleted + Statics.royaltiesDelay){
					int taskID = TasksControl.inst.GetTaskHistory(taskHistoryID, TaskHistoryFields.taskID, intType);
					
					int royaltiesLeft = TasksControl.inst.GetTask(taskID, TaskFields.royalties, intType);
					
					if(royaltiesLeft > 0){
						popLerper.EnterLerp();
						
						// Each payment halves what is left, e.g. 100 pays 50 and leaves 50, 81 pays
						// 40 and leaves 41. Once the half would drop below 10, all that is left is
						// paid and the remainder is zeroed.
						int reducedRoyalties = (int)(royaltiesLeft * 0.5f);
						
						if(reducedRoyalties < lowestRoyaltyPayment){
							CurrencyControl.inst.IncrementCurrency(Currencies.silver, royaltiesLeft);
							TasksControl.inst.SetTask(taskID, TaskFields.royalties, 0);
						} else {
							CurrencyControl.inst.IncrementCurrency(Currencies.silver, reducedRoyalties);
							TasksControl.inst.SetTask(taskID, TaskFields.royalties, royaltiesLeft - reducedRoyalties);
						}
						
						// Each payment holds the loop for 3 seconds, so a pass with several
						// payments takes that much longer.
						yield return new WaitForSeconds(3);
						popLerper.ExitLerp();
					}
				}
			}
			
			yield return new WaitForSeconds(paymentFrequency);
		}
	}
}
