// Stand-in for the Twitter plug-in: the player at this machine logs in at the dialog; tweets are printed.
using System;

public static class TwitterAndroid
{
	static bool loggedIn;
	public static void init(string consumerKey, string consumerSecret) { }
	public static bool isLoggedIn() { return loggedIn; }
	public static void showLoginDialog() { loggedIn = true; Console.WriteLine("[twitter] logged in"); }
	public static void postUpdate(string status) { Console.WriteLine("[twitter] tweet: " + status); }
}
