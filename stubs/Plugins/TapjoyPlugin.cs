// Stand-in for the Tapjoy plug-in (the coin service): keeps each user's point balance in a file in the
// data folder and answers, on a later frame, through SendMessage to the callback handler object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class TapjoyPlugin
{
	static string handler;
	static string userId = "";
	static bool connected;

	static string FilePath { get { return Path.Combine(Engine.DataPath, "tapjoy-points.json"); } }

	static Dictionary<string, int> Balances()
	{
		return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
	}
	static int Balance() { Balances().TryGetValue(userId, out int points); return points; }
	static void SetBalance(int points)
	{
		var all = Balances();
		all[userId] = points;
		Directory.CreateDirectory(Engine.DataPath);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
	}

	static void Answer(string method, string message)
	{
		Engine.Later(() =>
		{
			GameObject go = handler == null ? null : GameObject.Find(handler);
			if (go) go.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
		});
	}

	public static void EnableLogging(bool enable) { }
	public static void SetCallbackHandler(string objectName) { handler = objectName; }

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		connected = !Engine.Offline;
		if (connected) Answer("TapjoyConnectSuccess", "");
		else Answer("TapjoyConnectFail", "no internet connection");
	}

	public static void SetUserID(string id) { userId = id ?? ""; }

	public static void GetTapPoints()
	{
		if (connected) Answer("TapPointsLoaded", "" + Balance());
		else Answer("TapPointsLoadedError", "not connected");
	}

	public static int QueryTapPoints() { return Balance(); }

	public static void AwardTapPoints(int points)
	{
		if (!connected) { Answer("TapPointsAwardError", "not connected"); return; }
		SetBalance(Balance() + points);
		Answer("TapPointsAwarded", "" + points);
	}

	public static void SpendTapPoints(int points)
	{
		if (!connected || Balance() < points) { Answer("TapPointsSpendError", "balance too low"); return; }
		SetBalance(Balance() - points);
		Answer("TapPointsSpent", "" + points);
	}

	public static void ShowOffers() { Console.WriteLine("[ad] offer wall"); }
	public static void ShowDailyRewardAd() { Console.WriteLine("[ad] daily reward ad"); }
	public static void GetDisplayAd() { Console.WriteLine("[ad] display ad requested"); Answer("DisplayAdLoaded", ""); }
	public static void ShowDisplayAd() { Console.WriteLine("[ad] display ad shown"); }
	public static void HideDisplayAd() { Console.WriteLine("[ad] display ad hidden"); }
	public static void GetFullScreenAd() { Console.WriteLine("[ad] full-screen ad requested"); Answer("FullScreenAdLoaded", ""); }
	public static void ShowFullScreenAd() { Console.WriteLine("[ad] full-screen ad shown"); }
}
