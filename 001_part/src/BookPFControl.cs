/*
 * On start, finds the child named ClosedBook and stores it privately.
 */
using UnityEngine;

[System.Serializable]
public class BookPFControl : MonoBehaviour {
	
	private Transform closed;


	// Use this for initialization
	public virtual void Start () {
		closed = transform.Find("ClosedBook");		
	}
	
	public virtual void Main () {
		
	}
}
