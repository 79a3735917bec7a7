/*
 * Runs a timed routine for one character. Each time game time passes timerCount, Update hands the
 * current AIState to PerformAction. The character sleeps until restTime reaches restTimeMax, walks
 * a decision tree to pick clothes, then eats until hanger reaches zero and switches to
 * GoingToWork, which PerformAction has no case for. Start builds the tree, so it must run before
 * the dressing step.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleStateMachine : MonoBehaviour
{
	public TheWorld theWorld;
	public AIState state;
	private float timerCount;
	public int restTimeMax;
	public int restTime;
	public float hanger;
	public string mood;
	public DecisionNodeTest[] decisionNodes;
	
	public SimpleStateMachine () {
		timerCount = 1;
		restTimeMax = 5;
		hanger = 5;
		mood = "sad";
	}
	
	public virtual void Start () {
		state = AIState.Asleep;
		// Conditions are evaluated once, here, so later changes to mood or weather do not change
		// them. For example, raining goes from node 0 to 2, giving a raincoat; dry and sad goes
		// from 0 to 1 to 3, giving a black T-Shirt.
		decisionNodes = (new UnityScript.Lang.Array(
			CreateNode((0), (theWorld.currentWeather == "raining"), (2), (1)),
			CreateNode((1), (mood == "happy"), (4), (3)),
			CreateLeafNode((2), "raincoat"),
			CreateLeafNode((3), "black T-Shirt"),
			CreateLeafNode((4), "yellow T-Shirt")
		).ToBuiltin(typeof(DecisionNodeTest)) as DecisionNodeTest[]);
	}
	
	DecisionNodeTest CreateNode (int id, bool condition, int nextTrue, int nextFalse) {
		var node = new DecisionNodeTest();
		node.id = id;
		node.condition = condition;
		node.goTrue = nextTrue;
		node.goFalse = nextFalse;
		node.hasNext = true;
		return node;
	}
	
	DecisionNodeTest CreateLeafNode (int id, string decision) {
		var node = new DecisionNodeTest();
		node.id = id;
		node.decision = decision;
		node.hasNext = false;
		return node;
	}
	
	public virtual void Update () {
		// timerCount starts at 1 and rises by 1 per action, so actions fire at about one per
		// second. After a long frame, any backlog is worked off one action per frame.
		if (!(Time.time <= timerCount)) {
			PerformAction(state);
			timerCount++;
		}
	}

	public virtual void PerformAction (AIState currentState) {
		switch (currentState) {
			case AIState.Asleep:
			DoAsleep();
			break;
			case AIState.DressingUp:
			DoDress();
			break;
			case AIState.HavingBreakfast:
			DoHaveBreakfast();
			break;
		}
	}
	
	void DoAsleep () {
		if (restTime < restTimeMax) {
			{
				Debug.Log("Zzzzzz");
				restTime++;
			}
		}
		else {
			{
				Debug.Log("Ahhhh, what a fine nap. Time to wake up");
				restTime = 0;
				ChangeState(AIState.DressingUp);
			}
		}
	}
	
	void DoDress () {
		Debug.Log("What should I wear today?");
		var targetNode = decisionNodes[0];
		while (targetNode.hasNext) {
			targetNode.TakeDecision();
			for (int i = 0; i < decisionNodes.Length; i++) {
				// A linear scan moves to the node whose id equals nextNode(). The while loop ends
				// on a leaf, whose hasNext is false.
				if (!(decisionNodes[i] == targetNode) && decisionNodes[i].id == targetNode.nextNode()) targetNode = decisionNodes[i];
				
			}
		}
		Debug.Log("I think i will wear " + targetNode.decision);
		ChangeState(AIState.HavingBreakfast);
	}
	
	void DoHaveBreakfast () {
		if (hanger > 0) {
			{
				Debug.Log("This breakfast is delicious!!, can't believe how hungry I am");
				hanger -= 1;
			}
		}
		else {
			{
				Debug.Log("Finished breakfast, now to work");
				ChangeState(AIState.GoingToWork);
			}
		}
	}
	
	public virtual void ChangeState (AIState newState) {
		state = newState;
	}
	
	public virtual void Main () {
	}

}
