using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

/// <summary>
/// Routes action-button presses to character states: it queues the state as an emergent state on
/// idle when the character is busy, walks to a waypoint first when it is far away, and otherwise
/// switches at once.
/// </summary>
[Serializable]
public class ActionsHandler : MonoBehaviour
{
	public GameObject garsadexGO;

	private StatesManager stMng;
	private Controller control;
	private GUIControl guiControl;

	public EnvControl envControl;
	[NonSerialized]
	public static ActionsHandler instance;

	public ActionsHandler()
	{
	}

	public virtual void Awake()
	{
		// The last instance to wake replaces any earlier one, so only one ActionsHandler should
		// exist in a scene.
		instance = this;
	}

	public virtual void Start()
	{
		// Controller and StatesManager are looked up on garsadexGO, so it must be assigned before
		// Start runs or every Go method will throw.
		control = (Controller)garsadexGO.GetComponent(typeof(Controller));
		stMng = (StatesManager)garsadexGO.GetComponent(typeof(StatesManager));
		guiControl = (GUIControl)((Component)this).GetComponent(typeof(GUIControl));
	}

	public virtual void DoAction(ButtonActions id)
	{
		// Any action cancels a pending welcome; envControl may be unset, so it is checked first.
		if (envControl != null)
			envControl.canWelcome = false;

		Debug.Log((object)("ActionsHandler.js/DoAction/id:" + id));

		switch (id)
		{
			// Eat and read only open the inventory; the state change happens later, for example
			// through readImmediately once a book is chosen.
			case ButtonActions.eat:
				MainGUINavigation.inst.OpenInventoryItemType(ItemTypes.food);
				break;
			case ButtonActions.sit:
				GoSitOnCouch();
				break;
			case ButtonActions.sleep:
				GoToSleep();
				break;
			case ButtonActions.dance:
				GoDance();
				break;
			case ButtonActions.shower:
				GoHaveShower();
				break;
			case ButtonActions.playComputer:
				GoPlayComputer();
				break;
			case ButtonActions.read:
				MainGUINavigation.inst.OpenInventoryItemType(ItemTypes.book);
				break;
			case ButtonActions.readImmediately:
				GoReadBook();
				break;
			case ButtonActions.watchTV:
				GoWatchTV();
				break;
			case ButtonActions.skippingRope:
				GoJumpRope();
				break;
			case ButtonActions.run:
				GoRunInMachine();
				break;
		}

		return;
	}

	public virtual void GoPlayConsole()
	{
		ActionsHandler actionsHandler = this;

		if (stMng.GetCurrentState() != (BaseState)stMng.playConsole)
		{
			if (stMng.GetCurrentState() == (BaseState)stMng.sitOnCouch)
			{
				// The character is already on the couch, so the walk is skipped and the state
				// starts in place.
				stMng.playConsole.walkFirst = false;
				stMng.ChangeState((BaseState)stMng.playConsole);
			}
			else
			{
				actionsHandler.WalkToAndChangeState("Wp_SitOnCouch", (BaseState)stMng.playConsole);
			}

			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	public virtual void GoDance()
	{
		// From the trampoline the character is first jumped off into drag, and the requested state
		// is queued on idle to run after landing.
		if (control.stateContext == "Trampoline")
		{
			control.Jump(new Vector3(0, 0.8f, 0), new Vector3(0, 30, 0), (BaseState)stMng.drag);
			// Clearing the landing feedback keeps it from playing over the queued action.
			stMng.land.feedbackAfterlanding = string.Empty;
			stMng.jumpTrampoline.ResetState();
			stMng.idle.SetEmergentState((BaseState)stMng.dance,"WaypointInit");
		}
		else
		{
			if (stMng.GetCurrentState() != (BaseState)stMng.dance)
				stMng.ChangeStateAfterCheck((BaseState)stMng.dance, "WaypointInit");
			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	/// <summary>
	/// True while a screen bump, screen back, fall back or feedback state is running; these are
	/// left to finish, and callers queue the action instead of interrupting.
	/// </summary>
	private bool CantChangeStateImmediately()
	{
		bool flag = stMng.GetCurrentState() == (BaseState)stMng.screenBump;
		if (!flag)
		{
			flag = stMng.GetCurrentState() == (BaseState)stMng.screenBack;
		}
		if (!flag)
		{
			flag = stMng.GetCurrentState() == (BaseState)stMng.fallBack;
		}
		if (!flag)
		{
			flag = stMng.GetCurrentState() == (BaseState)stMng.feedback;
		}
		return flag;
	}

	public virtual void GoSitOnCouch()
	{
		ActionsHandler actionsHandler = this;

		// Sitting and watching TV share the couch, so a request from either state is ignored.
		if (stMng.GetCurrentState() == (BaseState)stMng.sitOnCouch || stMng.GetCurrentState() == (BaseState)stMng.watchTV)
			return;

		if (actionsHandler.CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState((BaseState)stMng.sitOnCouch, "Wp_SitOnCouch");
		}
		else
		{
			// After the early return this condition is always true, so the idle branch below never
			// runs.
			if (stMng.GetCurrentState() != (BaseState)stMng.sitOnCouch && stMng.GetCurrentState() != (BaseState)stMng.watchTV)
			{
				actionsHandler.WalkToAndChangeState("Wp_SitOnCouch", (BaseState)stMng.sitOnCouch);
				guiControl.showActions = false;
				control.canInteract = true;
			}
			else
			{
				stMng.ChangeStateAfterCheck((BaseState)stMng.idle);
			}
		}
	}

	public virtual void GoWatchTV()
	{
		ActionsHandler actionsHandler = this;

		if (stMng.GetCurrentState() == (BaseState)stMng.watchTV)
			return;

		if (actionsHandler.CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState((BaseState)stMng.watchTV,"Wp_SitOnCouch");
		}
		else
		{
			if (stMng.GetCurrentState() != (BaseState)stMng.watchTV)
			{
				if (stMng.GetCurrentState() == (BaseState)stMng.sitOnCouch)
				{
					// Already on the sofa, so watchTV must not walk there again.
					stMng.watchTV.walkToSofa = false;
					stMng.ChangeState((BaseState)stMng.watchTV);
				}
				else
				{
					actionsHandler.WalkToAndChangeState("Wp_SitOnCouch", (BaseState)stMng.watchTV);
				}

				guiControl.showActions = false;
				control.canInteract = true;
			}
			else
			{
				stMng.ChangeStateAfterCheck((BaseState)stMng.idle);
			}
		}
	}

	public virtual void GoToSleep()
	{
		ActionsHandler actionsHandler = this;

		if (control.stateContext == "Trampoline")
		{
			control.Jump(new Vector3(0, 0.8f, 0), new Vector3(0, 30, 0), (BaseState)stMng.drag);
			stMng.land.feedbackAfterlanding = string.Empty;
			stMng.jumpTrampoline.ResetState();
			stMng.idle.SetEmergentState((BaseState)stMng.sleep,"WaypointInit");
		}
		else
		{
			if (actionsHandler.CantChangeStateImmediately())
			{
				stMng.idle.SetEmergentState((BaseState)stMng.sleep, "WaypointInit");
			}
			else
			{
				if (stMng.GetCurrentState() != (BaseState)stMng.sleep)
				{
					stMng.ChangeStateAfterCheck((BaseState)stMng.sleep);
					guiControl.showActions = false;
					control.canInteract = true;
				}
			}
		}
	}

	public virtual void GoHaveShower()
	{
		ActionsHandler actionsHandler = this;

		if (control.stateContext == "Trampoline")
		{
			control.Jump(new Vector3(0, 0.8f, 0), new Vector3(0, 30, 0), (BaseState)stMng.drag);
			stMng.land.feedbackAfterlanding = string.Empty;
			stMng.jumpTrampoline.ResetState();
			stMng.idle.SetEmergentState((BaseState)stMng.shower,"WaypointInit");
		}
		else
		{
			if (actionsHandler.CantChangeStateImmediately())
			{
				stMng.idle.SetEmergentState((BaseState)stMng.shower, "WaypointInit");
			}
			else
			{
				if (stMng.GetCurrentState() != (BaseState)stMng.shower)
				{
					stMng.ChangeStateAfterCheck((BaseState)stMng.shower, "WaypointInit");
					guiControl.showActions = false;
					control.canInteract = true;
				}
			}
		}
	}

	public virtual void GoJumpRope()
	{
		ActionsHandler actionsHandler = this;

		if (control.stateContext == "Trampoline")
		{
			Debug.Log((object)"jump rope state called while jumping on trampoline");
			stMng.jumpTrampoline.ResetState();
			// Unlike dance, sleep and shower, the rope leaves the trampoline through
			// JumpAtRoomChange rather than a jump into drag.
			control.JumpAtRoomChange();
			stMng.idle.SetEmergentState((BaseState)stMng.jumpRope,"WaypointInit");
		}
		else
		{
			if (actionsHandler.CantChangeStateImmediately())
			{
				Debug.Log((object)("ActionsHandler > idle emergent state set to: " + stMng.jumpRope));
				stMng.idle.SetEmergentState((BaseState)stMng.jumpRope, "WaypointInit");
			}
			else
			{
				Debug.Log((object)("current state is " + stMng.GetCurrentState()));
				// Pressing the rope button while already skipping stops it and goes back to idle.
				if (stMng.GetCurrentState() != (BaseState)stMng.jumpRope)
					stMng.ChangeStateAfterCheck((BaseState)stMng.jumpRope, "WaypointInit");
				else
					stMng.ChangeStateAfterCheck((BaseState)stMng.idle);
				guiControl.showActions = false;
				control.canInteract = true;
			}
		}
	}

	public virtual void GoRunInMachine()
	{
		ActionsHandler actionsHandler = this;
		if (actionsHandler.CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState((BaseState)stMng.runInMachine, "Wp_RunInMachine");
		}
		else
		{
			if (stMng.GetCurrentState() == (BaseState)stMng.runInMachine)
				return;

			actionsHandler.WalkToAndChangeState("Wp_RunInMachine", (BaseState)stMng.runInMachine);
			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	public virtual void GoJumpTrampoline()
	{
		ActionsHandler actionsHandler = this;
		if (actionsHandler.CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState((BaseState)stMng.jumpTrampoline, "WaypointInit");
		}
		else
		{
			// A second press while on the trampoline sends another jump instead of restarting the
			// state.
			if (stMng.GetCurrentState() == (BaseState)stMng.jumpTrampoline)
				stMng.jumpTrampoline.StartCoroutine_Auto(stMng.jumpTrampoline.HandleMessage("jump"));
			else
			{
				actionsHandler.WalkToAndChangeState("WaypointInit", (BaseState)stMng.jumpTrampoline);
				guiControl.showActions = false;
				control.canInteract = true;
			}
		}
	}

	public virtual void GoPlayComputer()
	{
		ActionsHandler actionsHandler = this;
		if (actionsHandler.CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState((BaseState)stMng.playComputer, "Wp_PlayComputer");
		}
		else
		{
			if (stMng.GetCurrentState() == (BaseState)stMng.playComputer)
				return;

			if (stMng.GetCurrentState() != (BaseState)stMng.playComputer)
			{
				// Chair, computer and book share one seat, so switching between them skips the
				// walk and passes the waypoint to the state check.
				if (stMng.GetCurrentState() == (BaseState)stMng.sitOnChair || stMng.GetCurrentState() == (BaseState)stMng.readBook)
					stMng.ChangeStateAfterCheck((BaseState)stMng.playComputer, "Wp_PlayComputer");
				else
					actionsHandler.WalkToAndChangeState("Wp_PlayComputer", (BaseState)stMng.playComputer);
			}
			else
				stMng.ChangeStateAfterCheck((BaseState)stMng.idle);
			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	public virtual void GoReadBook()
	{
		ActionsHandler actionsHandler = this;

		if (actionsHandler.CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState((BaseState)stMng.readBook, "Wp_ReadBook");
		}
		else
		{
			if (stMng.GetCurrentState() == (BaseState)stMng.readBook)
			{
				Debug.Log((object)"Actionshandler > asking to read another book");
				// Pressing read while already reading only flags that another book was asked for;
				// the state keeps running.
				stMng.readBook.anotherBookCalled = true;
			}
			else
			{
				if (stMng.GetCurrentState() == (BaseState)stMng.sitOnChair || stMng.GetCurrentState() == (BaseState)stMng.playComputer)
					stMng.ChangeStateAfterCheck((BaseState)stMng.readBook, "Wp_ReadBook");
				else
					actionsHandler.WalkToAndChangeState("Wp_ReadBook", (BaseState)stMng.readBook);
				guiControl.showActions = false;
				control.canInteract = true;
			}
		}
	}

	public virtual void GoSitOnChair()
	{
		ActionsHandler actionsHandler = this;
		if (actionsHandler.CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState((BaseState)stMng.sitOnChair, "Wp_SitOnChair");
		}
		else
		{
			if (stMng.GetCurrentState() == (BaseState)stMng.sitOnChair)
				return;

			if (stMng.GetCurrentState() != (BaseState)stMng.sitOnChair)
			{
				if (stMng.GetCurrentState() == (BaseState)stMng.playComputer || stMng.GetCurrentState() == (BaseState)stMng.readBook)
					stMng.ChangeStateAfterCheck((BaseState)stMng.sitOnChair, "Wp_SitOnChair");
				else
					actionsHandler.WalkToAndChangeState("Wp_SitOnChair", (BaseState)stMng.sitOnChair);
			}
			else
				stMng.ChangeStateAfterCheck((BaseState)stMng.idle);
			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	public virtual void GoEducate()
	{
		ActionsHandler actionsHandler = this;
		actionsHandler.WalkToAndChangeState("Waypoint1", (BaseState)stMng.idle);
		guiControl.showActions = false;
		control.canInteract = true;
	}

	/// <summary>
	/// The waypoint is looked up by GameObject name, and a missing one throws. Within 0.3 units the
	/// state is entered at once; otherwise nextState is stored first and walkTo starts, so it runs
	/// when the walk ends.
	/// </summary>
	private void WalkToAndChangeState(string wpStr, BaseState nextState)
	{
		Vector3 position = GameObject.Find(wpStr).transform.position;
		if (control.IsCloserThan(position, 0.3f))
		{
			stMng.ChangeState(nextState);
		}
		else
		{
			// SetNextState must come before the change to walkTo so the follow-up state is known
			// when walking finishes.
			stMng.SetNextState(nextState);
			stMng.walkTo.SetDestination(position);
			stMng.ChangeState((BaseState)stMng.walkTo);
		}
	}

	public virtual void Main()
	{
	}
}
