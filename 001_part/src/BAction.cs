/*
 * Defines menu buttons as small command objects. Each subclass pairs a display label with one call
 * to ActionsHandler, except eat, which calls GUIControl. Each constructor takes the handler and a
 * starting count. Each override of DoAction adds one to the count before forwarding the call,
 * while the base DoAction does nothing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class ButtonAction
{
	/// <summary>
	/// Text shown on the button; "\n" splits a label over two lines.
	/// </summary>
	public string name;
	public GUIControl guiControl;
	public ActionsHandler actionsHandler;
	/// <summary>
	/// Press counter kept as a float, seeded by the constructor and incremented by one in each
	/// subclass's DoAction.
	/// </summary>
	public float count;

	public ButtonAction()
	{
	}

	/// <summary>
	/// Does nothing here; each subclass overrides it with its own forward.
	/// </summary>
	public virtual void DoAction()
	{
	}
}

[Serializable]
public class BAction_SitOnCouch : ButtonAction
{
	public BAction_SitOnCouch(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "SIT ON\nCOUCH";
	}

	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoSitOnCouch();
	}
}

[Serializable]
public class BAction_PlayConsole : ButtonAction
{
	public BAction_PlayConsole(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "PLAY ON\nCONSOLE";
	}

	/// <summary>
	/// Console play has no case in ActionsHandler.DoAction's switch, so this button calls
	/// GoPlayConsole directly.
	/// </summary>
	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoPlayConsole();
	}
}

[Serializable]
public class BAction_Eat : ButtonAction
{
	/// <summary>
	/// This subclass sets guiControl instead of actionsHandler, leaving actionsHandler null, and
	/// eats through GUIControl.OpenFoodInventory.
	/// </summary>
	public BAction_Eat(GUIControl gc, float count)
	{
		this.count = count;
		guiControl = gc;
		name = "EAT";
	}

	public override void DoAction()
	{
		count += 1;
		guiControl.OpenFoodInventory();
	}
}

[Serializable]
public class BAction_Sleep : ButtonAction
{
	public BAction_Sleep(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "SLEEP";
	}

	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoToSleep();
	}
}

[Serializable]
public class BAction_Shower : ButtonAction
{

	public BAction_Shower(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "HAVE\nSHOWER";
	}

	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoHaveShower();
	}
}

[Serializable]
public class BAction_Educate : ButtonAction
{
	public BAction_Educate(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "EDUCATE";
	}

	/// <summary>
	/// GoEducate is not reached from ActionsHandler.DoAction's switch; this button calls it
	/// directly.
	/// </summary>
	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoEducate();
	}
}


[Serializable]
public class BAction_TV : ButtonAction
{

	public BAction_TV(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "WATCH\nTV";
	}

	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoWatchTV();
	}
}

[Serializable]
public class BAction_PlayComputer : ButtonAction
{
	public BAction_PlayComputer(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "PLAY\nCOMPUTER";
	}

	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoPlayComputer();
	}
}

[Serializable]
public class BAction_SitOnChair : ButtonAction
{
	public BAction_SitOnChair(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "SIT ON\nCHAIR";
	}

	public override void DoAction()
	{
		count += 1;
		// Sitting on a chair has no ButtonActions case either, so GoSitOnChair is reached through
		// this button.
		actionsHandler.GoSitOnChair();
	}
}

[Serializable]
public class BAction_ReadBook : ButtonAction
{
	public BAction_ReadBook(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "READ\nBOOK";
	}

	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoReadBook();
	}
}


[Serializable]
public class BAction_JumpRope : ButtonAction
{

	public BAction_JumpRope(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "JUMP\nROPE";
	}

	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoJumpRope();
	}

}

[Serializable]
public class BAction_Run : ButtonAction
{
	public BAction_Run(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "RUN";
	}

	public override void DoAction()
	{
		count += 1;
		// Forwards to GoRunInMachine, the same method the run id reaches through
		// ActionsHandler.DoAction.
		actionsHandler.GoRunInMachine();
	}

}

[Serializable]
public class BAction_Dance : ButtonAction
{
	public BAction_Dance(ActionsHandler ac, float count)
	{
		this.count = count;
		actionsHandler = ac;
		name = "DANCE";
	}

	public override void DoAction()
	{
		count += 1;
		actionsHandler.GoDance();
	}
}
