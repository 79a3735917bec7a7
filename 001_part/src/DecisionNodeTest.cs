/*
 * Holds one node of a binary decision tree. A branch node sets next to goTrue or goFalse from
 * condition, and a leaf carries the decision text.
 */
using System;
using UnityEngine;

[Serializable]
public class DecisionNodeTest
{
	public int id;
	public bool condition;
	public string decision;
	public int goTrue;
	public int goFalse;
	public bool hasNext;
	public int next;
	
	public DecisionNodeTest () {
	}
	
	public virtual void TakeDecision () {
		if (condition) next = goTrue;
		else next = goFalse;
	}
	
	public virtual int nextNode () {
		return next;
	}
}
