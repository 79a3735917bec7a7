// Stand-ins for the Android sign-in and sharing plug-ins (Facebook, Twitter, e-mail composer):
// never signed in; every call is logged.
using System;
using UnityEngine;

public static class FacebookAndroid
{
	public static void init(string appId) { Debug.Log("FacebookAndroid.init"); }
	/// <summary>
	/// Always false in this stub, whatever sign-in happened; the real plug-in reports whether a
	/// Facebook session is open.
	/// </summary>
	public static bool isSessionValid() { Debug.Log("FacebookAndroid.isSessionValid: false (not signed in)"); return false; }
	public static string getAccessToken() { Debug.Log("FacebookAndroid.getAccessToken: none (not signed in)"); return ""; }
	public static void loginWithRequestedPermissions(string[] permissions) { Debug.Log("FacebookAndroid.loginWithRequestedPermissions: " + string.Join(",", permissions) + " (sign-in unavailable)"); }
	public static void logout() { Debug.Log("FacebookAndroid.logout"); }
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook.postMessageWithLinkAndLinkToImage: not signed in");
		completionHandler("not signed in", null);
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook.postImage: not signed in");
		completionHandler("not signed in", null);
	}
}

public static class TwitterAndroid
{
	public static void init(string consumerKey, string consumerSecret) { Debug.Log("TwitterAndroid.init"); }
	/// <summary>
	/// Always false in this stub; the real plug-in reports whether a Twitter user is logged in.
	/// </summary>
	public static bool isLoggedIn() { Debug.Log("TwitterAndroid.isLoggedIn: false (not signed in)"); return false; }
	public static void showLoginDialog() { Debug.Log("TwitterAndroid.showLoginDialog (sign-in unavailable)"); }
	public static void logout() { Debug.Log("TwitterAndroid.logout"); }
	public static void postUpdate(string status) { Debug.Log("TwitterAndroid.postUpdate: not signed in"); }
	public static void postUpdateWithImage(string status, byte[] image) { Debug.Log("TwitterAndroid.postUpdateWithImage: not signed in"); }
}

public static class EtceteraAndroid
{
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		showEmailComposer(toAddress, subject, text, isHTML, "");
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentPath)
	{
		Debug.Log("EtceteraAndroid.showEmailComposer: to '" + toAddress + "', subject '" + subject + "', body '" + text + "'" + (attachmentPath == "" ? "" : ", attachment " + attachmentPath));
	}
}

public static class ResultLogger
{
	public static void logObject(object result)
	{
		Debug.Log("ResultLogger: " + result);
	}
}
