/*
 * Runs the share menu: it opens and closes the panel through the main navigation's menu lock,
 * builds share text from fixed strings plus the last completed task title, and sends it by email,
 * Facebook or Twitter. Each social post is a coroutine guarded by the shared
 * loggingIntoSocialNetwork flag, so a request made while another is running is dropped. Each post
 * tries to log in, waits a fixed delay, checks the session, and only then posts and calls
 * ShowThanksPopup. ShowThanksPopup awards celebrity points and hides the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SharingControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts can reach the single share menu.
	/// </summary>
	[NonSerialized] public static SharingControl inst;
	public GameObject thisGUI;
	public GameObject overlay;
	public ScaleUpDown scaler;
	public GameObject buttonsShareApp;
	public GameObject buttonsJustSocial;
	//Strings
	string iconLocation = "http://cdn.game-share.example/img/appicon.png";
	string socialShareString = "I'm playing with PocketGarsadex, my very own pocket sized celebrity. Available for Apple & Android devices.";
	string downloadLink = "Download your own copy of PocketWarick - http://www.game-share.example/app";
	string facebookLikeLink = "Like PocketGarsadex on Facebook - https://www.facebook.com/PocketGarsadex";
	string twitterFollowLink = "Follow PocketGarsadex on Twitter - https://twitter.com/PocketGarsadex";
	string imageShareString = "Check out my Pocket Garsadex, he's a charming little fellow.";
	/// <summary>
	/// FacebookSharePost and TwitterSharePost join the first string, a space, completedTaskTitle
	/// and the second string, in that order.
	/// </summary>
	string taskCompleteString1 = "My PocketGarsadex just completed";
	string taskCompleteString2 = ". He's turning into the 'biggest' little celebrity on the planet";
	string emailShareBody = "I'm playing with PocketGarsadex - Have you ever wanted to be famous and live the glamorous life of a celebrity? Well, just in case you don't get your fifteen minutes of fame, PocketGarsadex is a game in which you can live out that fantasy as you look after and manage the life and career of your very own pocket sized celebrity.";
	/// <summary>
	/// Stays null until SetCompletedTaskTitle runs, and C# string concatenation treats a null as
	/// empty text.
	/// </summary>
	string completedTaskTitle;
	//Social media
	bool loggingIntoSocialNetwork;
	
	void Awake () { inst = this; }
	/// <summary>
	/// Both social plugins are initialised with keys from Statics before any share method can post.
	/// </summary>
	void Start () 
	{
		scaler.active = true;
		FacebookAndroid.init( Statics.facebookAppID );
		TwitterAndroid.init( Statics.twitterKey, Statics.twitterSecret );
	}
	
	public void Display () 
	{
		// Opens only when no other menu holds the lock. MenuOpened then claims the lock, and the
		// social-only button group is hidden.
		if(!MainGUINavigation.inst.GetLockMenuOpen())
		{
			MainGUINavigation.inst.MenuOpened();
			
			thisGUI.SetActiveRecursively(true);
			overlay.active = true;
		
			buttonsJustSocial.SetActiveRecursively(false);
			
			scaler.SnapToTargetScale();
			scaler.ScaleToOriginal();
		}
	}
	public void SetCompletedTaskTitle ( string taskTitle ) { completedTaskTitle = taskTitle; }
	public void Hide () {
		MainGUINavigation.inst.MenuClosed();
		StartCoroutine( DelayHide() );
	}
	/// <summary>
	/// Shrinks the panel and waits scaleTime so the animation plays out before the overlay and
	/// panel are switched off and SettingsControl is told sharing closed.
	/// </summary>
	public IEnumerator DelayHide ()
	{
		scaler.ScaleFromOriginal();
		yield return new WaitForSeconds( scaler.scaleTime );
		overlay.active = false;
		thisGUI.SetActiveRecursively(false);
		MainGUINavigation.inst.MenuClosed();
		SettingsControl.inst.ShareClosed();
	}
	
	//******************
	//* Email
	//******************
	public void EmailShareApp ()
	{
		// The body is the description, a blank line, then the download, like and follow lines,
		// each on its own line, with no recipient filled in.
		EtceteraAndroid.showEmailComposer("", "Pocket Garsadex", emailShareBody + "\n\n" + downloadLink + "\n" + facebookLikeLink + "\n" + twitterFollowLink, false);
	}
	public void EmailShareImage ( string imageLocation )
	{
		// Uses the same layout as EmailShareApp, with the file at imageLocation attached.
		EtceteraAndroid.showEmailComposer("", "Pocket Garsadex", imageShareString + "\n\n" + downloadLink + "\n" + facebookLikeLink + "\n" + twitterFollowLink, false, imageLocation);
	}
	
	
	//******************
	//* Debugging calllback
	//******************
	public void completionHandler (string error, object result)
	{
		// Passed as the callback to Facebook posts: it logs the error if one came back, and
		// otherwise logs the result.
		if(error != null) { Debug.LogError(error); }
		else { ResultLogger.logObject( result ); }
	}
	/// <summary>
	/// Only "read" and "publish" are recognised, and any other value returns null. Publish adds
	/// publish_actions to the two read permissions.
	/// </summary>
	private string[] GetFacebookPermissions( string permissionType )
	{
		string[] permissions = null;
		if(permissionType == "read")
		{
			permissions = new string[] {"email", "user_games_activity"};
		}
		if(permissionType == "publish")
		{
			permissions = new string[] {"email", "user_games_activity", "publish_actions"};
		}
		return permissions;
	}
	public void SuccessfulFacebookLogin ()
	{
		TipsHandler.inst.DisplayTip( TipTypes.pressFacebookButton );
	}
	public void FailedFacebookLogin ()
	{
		TipsHandler.inst.DisplayTip( TipTypes.noSharingConnection );
	}
	/// <summary>
	/// Does not wait for the login outcome. It requests login with publish permissions if needed
	/// and then an access token one frame later, so callers must wait and check the session
	/// themselves.
	/// </summary>
	IEnumerator TryFacebookLogin ()
	{
		bool isSessionValid = FacebookAndroid.isSessionValid();
		if( !isSessionValid )
		{
			FacebookAndroid.loginWithRequestedPermissions( GetFacebookPermissions("publish") );
			yield return null;
			FacebookAndroid.getAccessToken();
			yield return null;
		}
		else
		{
			FacebookAndroid.getAccessToken();
			yield return null;
		}
	}
	
	////////////////////////////////
	// * HOW TO USE FACEBOOK LOGIN / SHARE * //
	//
	public void FacebookShareApp ()
	{
		StartCoroutine( FacebookPost( socialShareString + "\n\n" + downloadLink, iconLocation, "Pocket Garsadex Logo" ) );
	}
	public void FacebookSharePost ()
	{
		StartCoroutine( FacebookPost( taskCompleteString1 + " " + completedTaskTitle + taskCompleteString2, iconLocation, "Pocket Garsadex Logo" ) );
	}
	public void FacebookShareImage ( Texture2D shareImage )
	{
		// The texture is encoded to PNG bytes at once, before the coroutine starts.
		StartCoroutine( FacebookPostImage( shareImage.EncodeToPNG(), imageShareString + "\n\n" + downloadLink ) );
	}
	/// <summary>
	/// If no session exists 0.5 seconds after the login attempt starts, nothing is posted and the
	/// flag is cleared, so the user has to press share again. A successful post takes at least 2
	/// seconds.
	/// </summary>
	public IEnumerator FacebookPost ( string postDescription, string imageLocation, string imageCaption )
	{
		if(!loggingIntoSocialNetwork)
		{
			loggingIntoSocialNetwork = true;
			StartCoroutine( TryFacebookLogin() );
			yield return new WaitForSeconds(0.5f);
			
			var isSessionValid = FacebookAndroid.isSessionValid(); // if we are logged in and have permissions... post a feed
			if( isSessionValid ) 
			{
				FacebookAndroid.getAccessToken();
				yield return new WaitForSeconds(1.5f);
				Facebook.instance.postMessageWithLinkAndLinkToImage( postDescription, "http://www.facebook.com/pages/PocketGarsadex-Community/318560631571753", "Pocket Garsadex", imageLocation, imageCaption, completionHandler );
				ShowThanksPopup();
			}
			loggingIntoSocialNetwork = false;
		}
	}
	/// <summary>
	/// The session is checked in the same frame the login coroutine starts, so only a session that
	/// already existed leads to a post. The bytes must be a byte array, as produced by EncodeToPNG.
	/// </summary>
	public IEnumerator FacebookPostImage ( object bytes, string postDescription )
	{
		if(!loggingIntoSocialNetwork)
		{
			loggingIntoSocialNetwork = true;
			StartCoroutine( TryFacebookLogin() );
			var isSessionValid = FacebookAndroid.isSessionValid(); // if we are logged in and have permissions... post a feed
			if( isSessionValid ) 
			{
				FacebookAndroid.getAccessToken();
				yield return new WaitForSeconds(1.5f);
				Facebook.instance.postImage( (byte[])bytes, postDescription, completionHandler );
				ShowThanksPopup();
			}
			loggingIntoSocialNetwork = false;
		}
	}
	
	
	////////////////////////////////
	// * HOW TO USE TWITTER LOGIN / SHARE * //
	//
	void TryTwitterLogin ()
	{
		// The login dialog opens only when no Twitter account is logged in already.
		if( !TwitterAndroid.isLoggedIn() ) TwitterAndroid.showLoginDialog();
	}
	public void SuccessfulTwitterLogin ()
	{
		TipsHandler.inst.DisplayTip( TipTypes.pressTwitterButton );
	}
	public void FailedTwitterLogin ()
	{
		TipsHandler.inst.DisplayTip( TipTypes.noSharingConnection );
	}
	public void TwitterShareApp ()
	{
		StartCoroutine( TwitterPost( socialShareString + " @PocketGarsadex" ) );
	}
	public void TwitterShareImage ( string imageLocation, Texture2D shareImage )
	{
		// Overload resolution picks the coroutine version here, because the PNG byte array matches
		// its object parameter.
		StartCoroutine( TwitterShareImage( imageShareString + "\n\n" + twitterFollowLink, imageLocation, shareImage.EncodeToPNG() ) );
	}
	public void TwitterSharePost ()
	{
		StartCoroutine( TwitterPost( taskCompleteString1 + " " + completedTaskTitle + taskCompleteString2 ) );
	}
	/// <summary>
	/// Waits one second for the login dialog. If no account is logged in by then, the post is
	/// skipped and the flag is released.
	/// </summary>
	public IEnumerator TwitterPost ( string postDescription )
	{
		if(!loggingIntoSocialNetwork)
		{
			loggingIntoSocialNetwork = true;
			TryTwitterLogin();
			yield return new WaitForSeconds(1.0f);
			if( TwitterAndroid.isLoggedIn() ) 
			{
				TwitterAndroid.postUpdate( postDescription );
				ShowThanksPopup();
			}
			loggingIntoSocialNetwork = false;
		}
	}
	public IEnumerator TwitterShareImage ( string postDescription, string imageLocation, object bytes )
	{
		if(!loggingIntoSocialNetwork)
		{
			loggingIntoSocialNetwork = true;
			TryTwitterLogin();
			yield return new WaitForSeconds(1.0f);
			if( TwitterAndroid.isLoggedIn() ) 
			{
				TwitterAndroid.postUpdateWithImage( postDescription, (byte[])bytes);
				ShowThanksPopup();
			}
			loggingIntoSocialNetwork = false;
		}
	}
	
	/// <summary>
	/// Celebrity points are granted before the menu hides. The overlay is switched off here at
	/// once, instead of after the hide animation.
	/// </summary>
	public void ShowThanksPopup ()
	{
		CelebrityStatusControl.inst.IncrementCelebrityStatus( Statics.sharingCelebPoints );
		Hide();
		overlay.active = false;
		TipsHandler.inst.DisplayTip( TipTypes.sharingThanks );
	}
}
