/*
 * Wraps a Facebook plugin behind static methods, and keeps login state in static fields shared by
 * all callers. InitFacebook subscribes the plugin events once. Login asks for permissions, and a
 * successful session leads to FacebookLoginSuccessfull, which reads the token and sends a "me"
 * graph request. Its reply fills in the user id and name and then fetches the user's score. Every
 * coroutine entry point first calls LoginIfNeededAsync and polls each frame until the user is
 * logged in or login fails, then calls the score server or opens a dialog. These coroutines run on
 * the instance kept by Awake, so that component must have woken before any public wrapper is
 * called.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;

[Serializable]
public class FacebookiOSManager : MonoBehaviour
{
	/// <summary>
	/// Guards InitFacebook so the plugin is initialised and the event handlers are subscribed only
	/// once.
	/// </summary>
	[NonSerialized]
	private static bool isInitialized;
	
	[NonSerialized]
	private static string friends;
	
	[NonSerialized]
	private static string response;
	
	[NonSerialized]
	private static bool recievedUserData;
	
	[NonSerialized]
	private static string userAccessToken;
	
	[NonSerialized]
	private static string userId = string.Empty;
	
	[NonSerialized]
	private static string userData = string.Empty;
	
	[NonSerialized]
	private static string userName = string.Empty;
	
	[NonSerialized]
	private static bool loginFailed;
	
	/// <summary>
	/// -1 means the user's score is not known yet. GetUserScoreComplete sets it to 0 when a score
	/// list arrives with no entry for this app.
	/// </summary>
	[NonSerialized]
	private static int myScore = -1;
	
	[NonSerialized]
	private static FacebookiOSManager instance;
	
	[NonSerialized]
	private static bool showGui;
	
	/// <summary>
	/// Adapts a typed handler to ICallable. The handler gets the first argument as an Array, or
	/// null when there is no argument or it is of another type.
	/// </summary>
	public class ScoresCallback : ICallable
	{
		private Action<UnityScript.Lang.Array> handler;
		
		public ScoresCallback(Action<UnityScript.Lang.Array> _handler)
		{
			handler = _handler;
		}
		
		public object Call(object[] args)
		{
			handler((args != null && args.Length > 0) ? args[0] as UnityScript.Lang.Array : null);
			return null;
		}
	}
	
	/// <summary>
	/// Keeps a single instance. A later copy destroys its own game object, and the survivor
	/// persists across scene loads because the static wrappers start their coroutines on it.
	/// </summary>
	public virtual void Awake()
	{
		if (instance)	
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}
	
	public static string GetUserId()
	{
		return userId;
	}
	
	public static string GetUserAccessToken()
	{
		return userAccessToken;
	}
	
	public static string GetUserName()
	{
		return userName;
		
	}
	
	public static bool HasLoginFailed()
	{
		return loginFailed;
	}
	
	public static void InitFacebook()
	{
		UnityEngine.Debug.Log("fb init ");
		// The log line above runs on every call, even when the method returns here.
		if (isInitialized) return;
		
		recievedUserData = false;
		friends = "none";
		userData = "none";
		response = "none";
		FacebookAndroid.init();
		FacebookManager.sessionOpenedEvent += new Action(FacebookLoginSuccessfull);
		FacebookManager.loginFailedEvent += new Action<string>(FacebookLoginFailed);
		FacebookManager.dialogCompletedWithUrlEvent += new Action<string>(DialogCompletedEvent);
		isInitialized = true;
	}
	
	/// <summary>
	/// A token alone is not enough: recievedUserData is set only once the "me" request returns an
	/// id, so waiting coroutines keep polling until then.
	/// </summary>
	public static bool IsLoggedIn()
	{
		return recievedUserData && userAccessToken != null;
	}
	
	public static void DialogCompletedEvent(string url)
	{
		// A completed dialog whose URL carries "post_id" counts as a real post and is reported to
		// the mission check with the value 100.
		if (url.IndexOf("post_id") != -1)
			GameplayManager.instance.CheckSingleMission("mission_" + "fb" + "_score", 100);
	}
	
	public static void FacebookLoginSuccessfull()
	{
		// The token is stored before the "me" request is sent.
		userAccessToken = FacebookAndroid.getAccessToken();
		GetCurrentUser();
	}
	
	public static void FacebookLoginFailed(string error)
	{
		UnityEngine.Debug.Log("Facebook login failed: " + error);
		loginFailed = true;
	}
	
	public static void Logout()
	{
		// Clears the login and score state but keeps userId, userName and isInitialized.
		FacebookAndroid.logout();
		recievedUserData = false;
		friends = "none";
		userData = "none";
		response = "none";
		userAccessToken = null;
		loginFailed = false;
		myScore = -1;
	}
	
	public static void Login()
	{
		UnityEngine.Debug.Log("fb login ");
		if (!isInitialized)
			InitFacebook();
		// Cleared before the request so that waiting coroutines do not give up on a failure left
		// over from an earlier attempt.
		loginFailed = false;
		FacebookAndroid.loginWithReadPermissions(new string[] { "email", "user_games_activity", "publish_actions" });
	}
	
	private static void GetUserScoreComplete(UnityScript.Lang.Array _scores)
	{
		// A null list comes from a failed request and leaves myScore as it was. Otherwise the
		// score is 0 unless an entry for Config.fbAppId is found, and the first such entry wins.
		if (_scores != null)
		{
			myScore = 0;
			foreach (ScoreInfo scoreInfo in _scores)
			{
				if (scoreInfo.appId == Config.fbAppId)
				{
					myScore = scoreInfo.score;
					break;
				}
			}
		}
	}
	
	private static void GetCurrentUserComplete(string error, object result)
	{
		if (error != null)
		{
			UnityEngine.Debug.Log("GetCurrentUserComplete error " + error);
			loginFailed = true;
			return ;
		}
		
		if (RuntimeServices.EqualityOperator(result, null))
			return ;
			
		Hashtable user = result as Hashtable;
		// On an "error" entry, Logout runs first and loginFailed is set after it, because Logout
		// resets that flag to false. Execution then goes on to the id check.
		if (RuntimeServices.ToBool(user["error"]))
		{
			Hashtable errorData = user["error"] as Hashtable;
			UnityEngine.Debug.Log("GetCurrentUserComplete error " + errorData["message"]);
			Logout();
			userData = "me error " + errorData["message"];
			loginFailed = true;
		}
		
		object id = user["id"];
		// Only a reply with an id counts as logged in; the user's score is then fetched to fill
		// myScore.
		if (RuntimeServices.ToBool(id))
		{
			userId = user["id"].ToString();
			userName = user["name"].ToString();
			userData = userId + " " + userName;
			recievedUserData = true;
			GetScoreForUser(new ScoresCallback(GetUserScoreComplete));
		}
	}
	
	private static void GetCurrentUser()
	{
		if (!isInitialized)
			InitFacebook();
		Facebook.instance.graphRequest("me", Prime31.HTTPVerb.GET, GetCurrentUserComplete);
	}
	
	/// <summary>
	/// Returns true only when the user is already logged in. Otherwise it starts a login and
	/// returns false, and the caller must poll IsLoggedIn and loginFailed.
	/// </summary>
	public static bool LoginIfNeededAsync()
	{
		if (!isInitialized)
			InitFacebook();
		bool result;
		if (!IsLoggedIn())
		{
			Login();
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}
	
	public static IEnumerator _PostScore(int _score)
	{
		if (!LoginIfNeededAsync())
			while (!IsLoggedIn()) {
				if (loginFailed) yield break;
				yield return null;
			}
		
		// Skips the post only when a known score is higher. For example, with myScore 500 a score
		// of 400 is not sent, while 500 or 600 is.
		if (myScore != -1 && myScore > _score)
			yield break;
		
		string url = Config.fbScriptsServerUrl + "fb_post_score.php?score=" + _score + "&userid=" + userId + "&method=post";
		
		WWW w = new WWW(url);
		yield return w;
		
		if (w.error == null)
		{
			// The server answers "true" when it accepted the score, which then becomes the known
			// best.
			if (w.text == "true")
			{
				myScore = _score;
			}
			response = "Post Score: " + w.text;
			UnityEngine.Debug.Log(response);
		}
		else
		{
			response = "Post Score: " + w.error;
			UnityEngine.Debug.Log(response);
		}
	}
	
	public static void PostScore(int _score)
	{
		instance.StartCoroutine(_PostScore(_score));
	}
	
	public static IEnumerator _GetScoreForUser(ICallable _callback)
	{
		if (!LoginIfNeededAsync())
			while (!IsLoggedIn()) {
				if (loginFailed) yield break;
				yield return null;
			}
		
		// all_scores=0 asks for this user's score only. On a network error the callback still
		// runs, with a single null argument.
		string url = Config.fbScriptsServerUrl + "fb_get_score.php?all_scores=0&userid=" + userId + "&user_access_token=" + userAccessToken;
		
		WWW w = new WWW(url);
		yield return w;
		
		if (w.error == null)
		{
			response = w.text;
			if (_callback != null)
				_callback.Call(new object[] { ScoreManager.ParseFBScores(w.text) });
		}
		else
		{
			if (_callback != null)
				_callback.Call(new object[1]);
			response = "Get Score: " + w.error;
		}
	}
	
	public static void GetScoreForUser(ICallable _callback)
	{
		instance.StartCoroutine(_GetScoreForUser(_callback));
	}
	
	public static IEnumerator _GetScoreForUserAndFriends(ICallable _callback)
	{
		if (!LoginIfNeededAsync())
			while (!IsLoggedIn()) {
				if (loginFailed) yield break;
				yield return null;
			}
		
		// Same as _GetScoreForUser, but all_scores=1 asks for the friends' scores as well.
		string url = Config.fbScriptsServerUrl + "fb_get_score.php?all_scores=1&userid=" + userId + "&user_access_token=" + userAccessToken;
		
		WWW w = new WWW(url);
		yield return w;
		
		if (w.error == null)
		{
			response = w.text;
			if (_callback != null)
				_callback.Call(new object[] { ScoreManager.ParseFBScores(w.text) });
		}
		else
		{
			if (_callback != null)
				_callback.Call(new object[1]);
			response = "Get Score: " + w.error;
		}
	}
	
	public static void GetScoreForUserAndFriends(ICallable _callback)
	{
		instance.StartCoroutine(_GetScoreForUserAndFriends(_callback));
	}
	
	public static IEnumerator _ShowPublishStreamDialog(string _message, string _url, string _urlName, string _imageUrl)
	{
		if (!LoginIfNeededAsync())
			while (!IsLoggedIn()) {
				if (loginFailed) yield break;
				yield return null;
			}
		
		var parameters = new Dictionary<string, string>();
		
		// Fields for the plugin's "feed" dialog. When the post goes through, DialogCompletedEvent
		// sees the post_id.
		parameters["link"] = _url;
		parameters["name"] = _urlName;
		parameters["picture"] = _imageUrl;
		parameters["caption"] = _message;
		FacebookAndroid.showDialog("feed", parameters);
	}
	
	public static void ShowPublishStreamDialog(string _message, string _url, string _urlName, string _imageUrl)
	{
		instance.StartCoroutine(_ShowPublishStreamDialog(_message, _url, _urlName, _imageUrl));
	}
	
	public static void PublishFeedComplete(string error, object result)
	{
		if (error != null)
		{
			response = "PublishFeed failed";
			return ;
		}
		
		// A null result with no error leaves response unchanged.
		if (RuntimeServices.EqualityOperator(result, null))
			return ;
			
		response = "PublishFeed ok";
	}
	
	public static IEnumerator _PublishFeed(string _message, string _url, string _imageUrl)
	{
		if (!LoginIfNeededAsync())
			while (!IsLoggedIn()) {
				if (loginFailed) yield break;
				yield return null;
			}
		
		// The two nulls fill plugin arguments that this call does not use. PublishFeedComplete
		// receives the result.
		Facebook.instance.postMessageWithLinkAndLinkToImage(_message, _url, null, _imageUrl, null, PublishFeedComplete);
	}
	
	public static void PublishFeed(string _message, string _url, string _imageUrl)
	{
		instance.StartCoroutine(_PublishFeed(_message, _url, _imageUrl));
	}
	
	public static IEnumerator _InviteFriends(string _message)
	{
		if (!LoginIfNeededAsync())
			while (!IsLoggedIn()) {
				if (loginFailed) yield break;
				yield return null;
			}
		
		var options = new Dictionary<string, string>();
		options["message"] = _message;
		// Opens the plugin's "apprequests" dialog with the given message.
		FacebookAndroid.showDialog("apprequests", options);
	}
	
	public static void InviteFriends(string _message)
	{
		instance.StartCoroutine(_InviteFriends(_message));
	}
}
