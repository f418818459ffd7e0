// Stand-in for the Facebook plug-in (FacebookAndroid, FacebookManager, Facebook, Prime31.HTTPVerb): the player
// at this machine accepts every dialog; answers come on a later frame; each dialog prints what was shown.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { GET, POST, PUT, DELETE }
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;

	internal static void SessionOpened() { sessionOpenedEvent?.Invoke(); }
	internal static void LoginFailed(string error) { loginFailedEvent?.Invoke(error); }
	internal static void DialogCompleted(string url) { dialogCompletedWithUrlEvent?.Invoke(url); }
}

public static class FacebookAndroid
{
	/// <summary>Host side: the name of the player at this machine.</summary>
	public static Func<string> accountName = () => "Player";
	static string token;
	static int posts;
	static readonly Dictionary<string, string> names = new Dictionary<string, string>();

	/// <summary>The name of a Facebook account that logged in here (the id when unknown).</summary>
	public static string NameOf(string id) { return names.TryGetValue(id, out string name) ? name : id; }

	internal static string AccountId() { return "fb" + SystemInfo.StableHash(accountName()).ToString(); }

	/// <summary>
	/// Empty in this stub, whereas the plug-in's init sets up the Facebook SDK before any login.
	/// </summary>
	public static void init() { }

	public static void loginWithReadPermissions(string[] permissions)
	{
		Console.WriteLine("[facebook] login dialog: " + string.Join(", ", permissions));
		Engine.Later(() =>
		{
			if (Engine.Offline) { token = null; FacebookManager.LoginFailed("no internet connection"); return; }
			token = "token-" + Guid.NewGuid().ToString("N");
			names[AccountId()] = accountName();
			Console.WriteLine("[facebook] logged in as " + accountName());
			FacebookManager.SessionOpened();
		});
	}

	public static string getAccessToken() { return token; }

	public static void logout()
	{
		token = null;
		Console.WriteLine("[facebook] logged out");
	}

	public static void showDialog(string kind, Dictionary<string, string> parameters)
	{
		var parts = new List<string>();
		foreach (var p in parameters) parts.Add(p.Key + "=" + p.Value);
		Console.WriteLine("[facebook] " + kind + " dialog: " + string.Join(", ", parts));
		if (kind == "feed")
		{
			string url = "fbconnect://success?post_id=" + AccountId() + "_" + (++posts);
			Engine.Later(() => FacebookManager.DialogCompleted(url));
		}
	}
}

public class Facebook
{
	static Facebook mInstance;
	public static Facebook instance { get { return mInstance ?? (mInstance = new Facebook()); } }

	/// <summary>
	/// The verb is ignored and no request is sent: a logged-in "me" gets only the local id and name
	/// and any other path an empty table, whereas the plug-in asks Facebook's Graph API.
	/// </summary>
	public void graphRequest(string path, Prime31.HTTPVerb verb, Action<string, object> completionHandler)
	{
		Engine.Later(() =>
		{
			if (FacebookAndroid.getAccessToken() == null) { completionHandler("not logged in", null); return; }
			var result = new Hashtable();
			if (path == "me") { result["id"] = FacebookAndroid.AccountId(); result["name"] = FacebookAndroid.accountName(); }
			completionHandler(null, result);
		});
	}

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		Console.WriteLine("[facebook] post: " + message + " " + link);
		Engine.Later(() => completionHandler(null, new Hashtable { { "id", FacebookAndroid.AccountId() + "_post" } }));
	}
}
