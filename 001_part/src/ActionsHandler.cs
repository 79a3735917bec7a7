/*
 * Turns requests for character actions into state changes on a StatesManager. DoAction takes a
 * ButtonActions id and either opens the inventory filtered by item type or calls one of the Go
 * methods. Each Go method checks the current state and then does one of four things: it ignores
 * the request, changes state at once, walks to a named waypoint first, or queues the target on
 * idle when the current state must finish first. Most requests that go through also hide the
 * action menu and set the controller's canInteract flag. Awake publishes the static instance, and
 * Start must run before any Go method because Start caches the components.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class ActionsHandler : MonoBehaviour
{
	/// <summary>
	/// Object whose Controller and StatesManager components are cached in Start and driven by every
	/// Go method.
	/// </summary>
	public GameObject garsadexGO;

	private StatesManager stMng;
	private Controller control;
	private GUIControl guiControl;

	public EnvControl envControl;
	/// <summary>
	/// Awake sets this to the component that woke most recently, so other scripts can reach the
	/// handler without holding a reference.
	/// </summary>
	[NonSerialized]
	public static ActionsHandler instance;

	public ActionsHandler()
	{
	}

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		// Controller and StatesManager are looked up on garsadexGO, so it must be assigned before
		// Start runs or every Go method will throw.
		control = (Controller)garsadexGO.GetComponent(typeof(Controller));
		stMng = (StatesManager)garsadexGO.GetComponent(typeof(StatesManager));
		guiControl = (GUIControl)GetComponent(typeof(GUIControl));
	}

	public virtual void DoAction(ButtonActions id)
	{
		// Any action request clears canWelcome when an EnvControl is assigned; the null check lets
		// the handler work without one.
		if (envControl != null)
			envControl.canWelcome = false;

		Debug.Log("ActionsHandler.js/DoAction/id:" + id);

		// Eat and read only open the inventory filtered to food or books; readImmediately enters
		// the book state directly. Any id not listed here does nothing beyond the log line.
		switch (id)
		{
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
		if (stMng.GetCurrentState() != stMng.playConsole)
		{
			// From the couch, walkFirst is cleared so the console state starts in place; from
			// anywhere else the character first walks to the couch waypoint.
			if (stMng.GetCurrentState() == stMng.sitOnCouch)
			{
				stMng.playConsole.walkFirst = false;
				stMng.ChangeState(stMng.playConsole);
			}
			else
			{
				WalkToAndChangeState("Wp_SitOnCouch", stMng.playConsole);
			}

			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	public virtual void GoDance()
	{
		// On the trampoline, the character is launched off it with an upward jump, the landing
		// feedback text is cleared and the trampoline state is reset. Dance is then queued on
		// idle, so it starts once the character is back in idle. GoToSleep and GoHaveShower follow
		// the same pattern.
		if (control.stateContext == "Trampoline")
		{
			control.Jump(new Vector3(0, 0.8f, 0), new Vector3(0, 30, 0), stMng.drag);
			stMng.land.feedbackAfterlanding = string.Empty;
			stMng.jumpTrampoline.ResetState();
			stMng.idle.SetEmergentState(stMng.dance,"WaypointInit");
		}
		else
		{
			if (stMng.GetCurrentState() != stMng.dance)
				stMng.ChangeStateAfterCheck(stMng.dance, "WaypointInit");
			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	/// <summary>
	/// True for the bump, back, fall-back and feedback states; callers then queue their target on
	/// idle with SetEmergentState instead of switching now.
	/// </summary>
	private bool CantChangeStateImmediately()
	{
		return stMng.GetCurrentState() == stMng.screenBump
			|| stMng.GetCurrentState() == stMng.screenBack
			|| stMng.GetCurrentState() == stMng.fallBack
			|| stMng.GetCurrentState() == stMng.feedback;
	}

	public virtual void GoSitOnCouch()
	{
		// Sitting on the couch and watching TV both count as already seated, so the request is
		// ignored.
		if (stMng.GetCurrentState() == stMng.sitOnCouch || stMng.GetCurrentState() == stMng.watchTV)
			return;

		if (CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState(stMng.sitOnCouch, "Wp_SitOnCouch");
		}
		else
		{
			if (stMng.GetCurrentState() != stMng.sitOnCouch && stMng.GetCurrentState() != stMng.watchTV)
			{
				WalkToAndChangeState("Wp_SitOnCouch", stMng.sitOnCouch);
				guiControl.showActions = false;
				control.canInteract = true;
			}
			else
			{
				stMng.ChangeStateAfterCheck(stMng.idle);
			}
		}
	}

	public virtual void GoWatchTV()
	{
		if (stMng.GetCurrentState() == stMng.watchTV)
			return;

		if (CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState(stMng.watchTV,"Wp_SitOnCouch");
		}
		else
		{
			if (stMng.GetCurrentState() != stMng.watchTV)
			{
				// From the couch, walkToSofa is cleared so the TV state begins seated, without a
				// walk.
				if (stMng.GetCurrentState() == stMng.sitOnCouch)
				{
					stMng.watchTV.walkToSofa = false;
					stMng.ChangeState(stMng.watchTV);
				}
				else
				{
					WalkToAndChangeState("Wp_SitOnCouch", stMng.watchTV);
				}

				guiControl.showActions = false;
				control.canInteract = true;
			}
			else
			{
				stMng.ChangeStateAfterCheck(stMng.idle);
			}
		}
	}

	public virtual void GoToSleep()
	{
		if (control.stateContext == "Trampoline")
		{
			control.Jump(new Vector3(0, 0.8f, 0), new Vector3(0, 30, 0), stMng.drag);
			stMng.land.feedbackAfterlanding = string.Empty;
			stMng.jumpTrampoline.ResetState();
			stMng.idle.SetEmergentState(stMng.sleep,"WaypointInit");
		}
		else
		{
			if (CantChangeStateImmediately())
			{
				stMng.idle.SetEmergentState(stMng.sleep, "WaypointInit");
			}
			else
			{
				if (stMng.GetCurrentState() != stMng.sleep)
				{
					stMng.ChangeStateAfterCheck(stMng.sleep);
					guiControl.showActions = false;
					control.canInteract = true;
				}
			}
		}
	}

	public virtual void GoHaveShower()
	{
		if (control.stateContext == "Trampoline")
		{
			control.Jump(new Vector3(0, 0.8f, 0), new Vector3(0, 30, 0), stMng.drag);
			stMng.land.feedbackAfterlanding = string.Empty;
			stMng.jumpTrampoline.ResetState();
			stMng.idle.SetEmergentState(stMng.shower,"WaypointInit");
		}
		else
		{
			if (CantChangeStateImmediately())
			{
				stMng.idle.SetEmergentState(stMng.shower, "WaypointInit");
			}
			else
			{
				if (stMng.GetCurrentState() != stMng.shower)
				{
					stMng.ChangeStateAfterCheck(stMng.shower, "WaypointInit");
					guiControl.showActions = false;
					control.canInteract = true;
				}
			}
		}
	}

	public virtual void GoJumpRope()
	{
		if (control.stateContext == "Trampoline")
		{
			// Unlike the other trampoline cases, this one leaves via JumpAtRoomChange instead of
			// an explicit launch vector, and it keeps the landing feedback text.
			Debug.Log("jump rope state called while jumping on trampoline");
			stMng.jumpTrampoline.ResetState();
			control.JumpAtRoomChange();
			stMng.idle.SetEmergentState(stMng.jumpRope,"WaypointInit");
		}
		else
		{
			if (CantChangeStateImmediately())
			{
				Debug.Log("ActionsHandler > idle emergent state set to: " + stMng.jumpRope);
				stMng.idle.SetEmergentState(stMng.jumpRope, "WaypointInit");
			}
			else
			{
				Debug.Log("current state is " + stMng.GetCurrentState());
				// A second jump-rope request while the character is already jumping rope sends it
				// back to idle, so the button acts as a toggle.
				if (stMng.GetCurrentState() != stMng.jumpRope)
					stMng.ChangeStateAfterCheck(stMng.jumpRope, "WaypointInit");
				else
					stMng.ChangeStateAfterCheck(stMng.idle);
				guiControl.showActions = false;
				control.canInteract = true;
			}
		}
	}

	public virtual void GoRunInMachine()
	{
		if (CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState(stMng.runInMachine, "Wp_RunInMachine");
		}
		else
		{
			if (stMng.GetCurrentState() == stMng.runInMachine)
				return;

			WalkToAndChangeState("Wp_RunInMachine", stMng.runInMachine);
			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	public virtual void GoJumpTrampoline()
	{
		if (CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState(stMng.jumpTrampoline, "WaypointInit");
		}
		else
		{
			// While the character is already on the trampoline, the request becomes a "jump"
			// message run as a coroutine on that state. The state is not restarted and the menu
			// flags stay unchanged.
			if (stMng.GetCurrentState() == stMng.jumpTrampoline)
				stMng.jumpTrampoline.StartCoroutine_Auto(stMng.jumpTrampoline.HandleMessage("jump"));
			else
			{
				WalkToAndChangeState("WaypointInit", stMng.jumpTrampoline);
				guiControl.showActions = false;
				control.canInteract = true;
			}
		}
	}

	public virtual void GoPlayComputer()
	{
		if (CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState(stMng.playComputer, "Wp_PlayComputer");
		}
		else
		{
			if (stMng.GetCurrentState() == stMng.playComputer)
				return;

			if (stMng.GetCurrentState() != stMng.playComputer)
			{
				// From the chair or book states, the computer state is entered directly with its
				// waypoint name, with no walkTo phase; from other states the character walks there
				// first.
				if (stMng.GetCurrentState() == stMng.sitOnChair || stMng.GetCurrentState() == stMng.readBook)
					stMng.ChangeStateAfterCheck(stMng.playComputer, "Wp_PlayComputer");
				else
					WalkToAndChangeState("Wp_PlayComputer", stMng.playComputer);
			}
			else
				stMng.ChangeStateAfterCheck(stMng.idle);
			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	public virtual void GoReadBook()
	{
		if (CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState(stMng.readBook, "Wp_ReadBook");
		}
		else
		{
			// Reading again while already reading sets anotherBookCalled on the read state instead
			// of re-entering it, and the menu flags stay as they are.
			if (stMng.GetCurrentState() == stMng.readBook)
			{
				Debug.Log("Actionshandler > asking to read another book");
				stMng.readBook.anotherBookCalled = true;
			}
			else
			{
				// The chair and computer states switch straight to reading, mirroring the shortcut
				// in GoPlayComputer.
				if (stMng.GetCurrentState() == stMng.sitOnChair || stMng.GetCurrentState() == stMng.playComputer)
					stMng.ChangeStateAfterCheck(stMng.readBook, "Wp_ReadBook");
				else
					WalkToAndChangeState("Wp_ReadBook", stMng.readBook);
				guiControl.showActions = false;
				control.canInteract = true;
			}
		}
	}

	public virtual void GoSitOnChair()
	{
		if (CantChangeStateImmediately())
		{
			stMng.idle.SetEmergentState(stMng.sitOnChair, "Wp_SitOnChair");
		}
		else
		{
			if (stMng.GetCurrentState() == stMng.sitOnChair)
				return;

			if (stMng.GetCurrentState() != stMng.sitOnChair)
			{
				// The computer and book states move to the chair directly; other states walk to
				// the chair waypoint first.
				if (stMng.GetCurrentState() == stMng.playComputer || stMng.GetCurrentState() == stMng.readBook)
					stMng.ChangeStateAfterCheck(stMng.sitOnChair, "Wp_SitOnChair");
				else
					WalkToAndChangeState("Wp_SitOnChair", stMng.sitOnChair);
			}
			else
				stMng.ChangeStateAfterCheck(stMng.idle);
			guiControl.showActions = false;
			control.canInteract = true;
		}
	}

	/// <summary>
	/// Walks to Waypoint1 and ends in idle, with no interruption check.
	/// </summary>
	public virtual void GoEducate()
	{
		WalkToAndChangeState("Waypoint1", stMng.idle);
		guiControl.showActions = false;
		control.canInteract = true;
	}

	/// <summary>
	/// Looks the waypoint up by object name on every call; an unknown name makes GameObject.Find
	/// return null and the position read throws. If the controller reports the waypoint within 0.3
	/// units, the target state is entered at once. Otherwise the target is registered with
	/// SetNextState, walkTo is given the destination, and walkTo is entered.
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
			stMng.SetNextState(nextState);
			stMng.walkTo.SetDestination(position);
			stMng.ChangeState(stMng.walkTo);
		}
	}

	public virtual void Main()
	{
	}
}
