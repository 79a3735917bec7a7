using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Talks to the game's server at baseURL (set by the scene): logs in once, keeps the session cookie and
/// runs numbered GETs whose results are polled.
/// </summary>
[System.Serializable]
public class RESTClient : MonoBehaviour
{
	[System.NonSerialized]
	public static RESTClient inst;
	public string baseURL;
	public bool setDebug;
	private string cookie = string.Empty;
	private WWW login;
	private List<string> results = new List<string>();
	
	public virtual void Awake()
	{
		inst = this;
	}
	
	public virtual void connect(string path, string user, string pass)
	{
		WWWForm form = new WWWForm();
		form.AddField("username", user);
		form.AddField("password", pass);
		login = new WWW(baseURL + path, form);
		StartCoroutine(KeepCookie());
	}
	
	private IEnumerator KeepCookie()
	{
		yield return login;
		if (string.IsNullOrEmpty(login.error) && login.responseHeaders.ContainsKey("SET-COOKIE"))
			cookie = login.responseHeaders["SET-COOKIE"].Split(';')[0];
		else Debug.Log("Login failed: " + login.error);
	}
	
	/// <summary>
	/// Starts a GET with the session cookie and returns the number to poll; the request waits for a login
	/// still under way.
	/// </summary>
	public virtual int callGet(string path)
	{
		results.Add(string.Empty);
		StartCoroutine(Get(results.Count - 1, path));
		return results.Count - 1;
	}
	
	private IEnumerator Get(int id, string path)
	{
		if (login != null) yield return login;
		Hashtable headers = new Hashtable();
		headers["Cookie"] = cookie;
		WWW w = new WWW(baseURL + path, null, headers);
		yield return w;
		if (setDebug) Debug.Log("GET " + path + ": " + (string.IsNullOrEmpty(w.error) ? "done" : w.error));
		results[id] = string.IsNullOrEmpty(w.error) ? w.text : "Error";
	}
	
	/// <summary>
	/// "" while the call runs, "Error" when it failed, else the body.
	/// </summary>
	public virtual string pollValue(int id)
	{
		return results[id];
	}
}
