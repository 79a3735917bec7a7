/*
 * Start runs as a coroutine that posts the username and password as a form, keeps the session part
 * of the returned cookie header and then posts a second form carrying that cookie, logging each
 * response. Awake stores the instance in inst for static access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public enum PlayModes
{    
	once=	1,
	loop=	2,
	pingPong=	3,
	elastic=	4,
}

[System.Serializable]
public class RESTClient_WWW : MonoBehaviour
{
	[System.NonSerialized]
	public static RESTClient_WWW inst;
	public WWWForm form;
	public WWW w;
	public Hashtable headers;
	public string cookie;
	public byte[] rawData;
	public string username;
	public string password;

	public virtual void Awake ()
	{
		inst= this;
	}

	public virtual IEnumerator Start ()
	{

		string url= "http://apps.sample-host.example/authenticate/login";
		this.form= new WWWForm();
		form.AddField("username",this.username);
		form.AddField("password",this.password);
		this.w= new WWW(url,form);
		
		// Yielding the WWW suspends the coroutine until the request completes.
		yield return this.w;
		
		if (w.error!=null)
		{
			Debug.Log(this.w.error);
			// An empty cookie lets the split below still run after a failed login.
			this.cookie= string.Empty;
		}
		else
		{
			this.cookie= this.w.responseHeaders["SET-COOKIE"];
		}
		
		// Keeps only the text before the first semicolon, so "sid=abc; Path=/" becomes "sid=abc".
		this.cookie= this.cookie.Split(';')[0];
		
		Debug.Log(this.w.text);
		Debug.Log("----------------------");
		
		url= "http://10.0.2.109/authenticate/";
		this.form= new WWWForm();
		form.AddField("shiz","yea");
		// Headers come from the form so the content type matches rawData, and the cookie is added
		// before the WWW is built.
		this.headers= this.form.headers;
		this.rawData= this.form.data;
		this.headers["Cookie"]= this.cookie;
		
		this.w= new WWW(url,this.rawData,this.headers);
		
		yield return this.w;
		
		if (this.w.error!=null)
		{
			Debug.Log(this.w.error);
		}
		else
		{
			Debug.Log(this.w.text);
		}
	}

	public virtual void debugDict (object d)
	{
		object item;
		// Walks any enumerable object and logs each item in turn.
		IEnumerator enumerator= UnityRuntimeServices.GetEnumerator(d);
        while (enumerator.MoveNext()) {
        	item =enumerator.Current;
			Debug.Log(item);
		}
	}

	public virtual void Main ()
	{
	}
}
