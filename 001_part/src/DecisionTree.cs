/*
 * Evaluates a binary decision graph stored as a flat list of nodes. Each branch condition is fixed
 * when its node is added. MakeDecision starts at the node at index 0 and lets each branch node
 * pick its true or false target ID. It then scans the list for another node with that ID and stops
 * at a leaf, returning that leaf's decision string.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class BaseDecisionNode
{
	public int id;
	public bool hasNext;

	public virtual int GetID()
	{
		return 0;
	}

	public virtual void MakeDecision()
	{
	}

	public virtual int GetNextNode()
	{
		return 0;
	}

	public virtual string GetDecision()
	{
		return null;
	}
}

[Serializable]
public class DecisionNode : BaseDecisionNode
{
	public bool condition;
	public int nextTrue;
	public int nextFalse;
	public int nextNode;

	public DecisionNode(int id, bool condition, int nt, int nf)
	{
		this.id = id;
		this.condition = condition;
		this.nextTrue = nt;
		this.nextFalse = nf;
		hasNext = true;
	}

	public override void MakeDecision()
	{
		// The choice uses the condition stored at construction. For example, AddNode(1, true, 2,
		// 3) always leads from node 1 to node 2.
		if (condition)
		{
			nextNode = nextTrue;
		}
		else
		{
			nextNode = nextFalse;
		}
	}

	public override int GetNextNode()
	{
		return nextNode;
	}

	public override int GetID()
	{
		return id;
	}
}

[Serializable]
public class LeafNode : BaseDecisionNode
{
	public string decision;

	public LeafNode(int id, string decision)
	{
		this.id = id;
		this.decision = decision;
		hasNext = false;
	}

	public override string GetDecision()
	{
		return decision;
	}

	public override int GetID()
	{
		return id;
	}
}

[Serializable]
public class DecisionTree
{
	/// <summary>
	/// Holds branch and leaf nodes in insertion order. Index 0 is the root, so it must be added
	/// first, and the list must not be empty when MakeDecision runs.
	/// </summary>
	public UnityScript.Lang.Array nodes;

	public DecisionTree()
	{
		nodes = new UnityScript.Lang.Array();
	}

	public virtual void AddNode(int id, bool condition, int nt, int nf)
	{
		DecisionNode decisionNode = new DecisionNode(id, condition, nt, nf);
		nodes.Push(decisionNode);
	}

	public virtual void AddLeafNode(int id, string decision)
	{
		LeafNode leafNode = new LeafNode(id, decision);
		nodes.Push(leafNode);
	}

	public virtual string MakeDecision()
	{
		BaseDecisionNode current = nodes[0] as BaseDecisionNode;
		while (current.hasNext)
		{
			current.MakeDecision();
			int i = 0;
			// Linear search by ID over the whole list. The same-node check stops a branch whose
			// target is its own ID from matching itself.
			while (i < nodes.length)
			{
				BaseDecisionNode candidate = nodes[i] as BaseDecisionNode;
				if (!RuntimeServices.EqualityOperator(candidate, current) && candidate.GetID() == current.GetNextNode())
				{
					current = candidate;
				}
				i = i + 1;
			}
		}
		return current.GetDecision();
	}
}
