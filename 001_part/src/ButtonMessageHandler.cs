/*
 * Forwards a button press by sending the configured message name to the recipient, with this
 * button's id as the argument.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonMessageHandler : MonoBehaviour {

	public int id;
	public GameObject recipient;
	public string message;

	public ButtonMessageHandler() {
		
	}

	public virtual void SetButtonID(int n){
		id = n;
	}
	
	public virtual void ButtonPressed(){
		recipient.SendMessage (message, id);
	}

	public virtual void Main(){

	}
}
