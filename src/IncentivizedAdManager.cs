/*
 * Keeps a soft currency in PlayerPrefs and reconciles it with Tapjoy tap points. Each user has
 * three keys: owned holds the last balance stored from the server, award holds earnings not yet
 * sent, and spent holds spending not yet sent. The local balance is owned + award - spent.
 * SyncCurrency pushes a pending award, or else a pending spend. The plugin callbacks below,
 * delivered to the handler name registered in Start, chain award, then spend, then a tap-point
 * refresh, and TapPointsLoaded stores the refreshed balance. The busy and syncing flags report
 * whether any of these requests are still outstanding.
 */
using UnityEngine;
using System;
using Boo.Lang;


[Serializable]
public class IncentivizedAdManager : MonoBehaviour
{
	[NonSerialized]
	private static IncentivizedAdManager instance;
	
	[NonSerialized]
	private static string awardCurrencyKey;
	
	[NonSerialized]
	private static string spentCurrencyKey;
	
	[NonSerialized]
	private static string ownedCurrencyKey;
	
	/// <summary>
	/// currencyIsBusy means a tap-point request is outstanding, and currencyIsSyncing means an
	/// award or spend push is outstanding. IsCurrencyBusy reports either one.
	/// </summary>
	[NonSerialized]
	private static bool currencyIsBusy = false;
	
	[NonSerialized]
	private static bool currencyIsSyncing = false;
	
	/// <summary>
	/// Ensures that the first stored server balance triggers one SyncCurrency.
	/// </summary>
	[NonSerialized]
	private static bool nouserCurrencyLoaded = false;
	
	/// <summary>
	/// Allows one extra query when a fresh server balance differs from the stored owned value.
	/// </summary>
	[NonSerialized]
	private static bool currencyCheckPerformed = false;
	
	[NonSerialized]
	private static bool dailyRewardAdAvailable = false;
	
	[NonSerialized]
	private static bool dontShowAlert = false;
	
	[NonSerialized]
	private static bool isConnected = false;
	
	[NonSerialized]
	private static bool tapjoyFullScreenAdLoaded = false;
	
	[NonSerialized]
	private static bool shouldShowFullScreenAd = false;
	
	[NonSerialized]
	private static bool shouldShowDisplayAd = false;
	
	[NonSerialized]
	private static string TAPJOY_ID = "YOUR_TAPJOY_APP_ID";
	
	[NonSerialized]
	private static string TAPJOY_SECRET = "YOUR_TAPJOY_SECRET_KEY";
	
	[NonSerialized]
	private static string REVMOB_PLACEMENT_ID = "YOUR_REVMOB_PLACEMENT_ID";
	
	/// <summary>
	/// Keeps a single instance. The survivor persists across scenes and registers the handler name
	/// that the plugin callbacks are sent to.
	/// </summary>
	public virtual void Start()
	{
		if (instance)	
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			instance = this;
			TapjoyPlugin.EnableLogging(false);
			TapjoyPlugin.SetCallbackHandler("IncentivizedAdManager");
		}
	}
	
	public static void Connect()
	{
		// Only TapjoyConnectSuccess sets isConnected, so repeated calls before that callback
		// request a new connection each time.
		if (isConnected) return;
		
		dailyRewardAdAvailable = false;
		dontShowAlert = true;
		
		tapjoyFullScreenAdLoaded = false;
		shouldShowFullScreenAd = false;
		shouldShowDisplayAd = false;
		
		currencyIsBusy = false;
		currencyIsSyncing = false;
		nouserCurrencyLoaded = false;
		currencyCheckPerformed = false;
		
		TapjoyPlugin.RequestTapjoyConnect(TAPJOY_ID, TAPJOY_SECRET);
		
		if (!string.IsNullOrEmpty(ProfileManager.GetCurrentProfileUid())) {
			SetUserId(ProfileManager.GetCurrentProfileUid());
			UnityEngine.Debug.Log("setting userid " + ProfileManager.GetCurrentProfileUid());
		}
		
		dontShowAlert = true;
	}
	
	/// <summary>
	/// Does not read isConnected. It is true once a server balance has been stored under the
	/// current owned key, whose default is -1.
	/// </summary>
	public static bool IsConnected ()
	{
		return PlayerPrefs.GetInt(ownedCurrencyKey, -1) >= 0;
	}
	
	public static bool IsCurrencyBusy()
	{
		return currencyIsBusy || currencyIsSyncing;
	}
	
	public static void SetUserId(string _userId)
	{
		// Derives per-user keys from the id, then requests tap points; the answer arrives in
		// TapPointsLoaded.
		awardCurrencyKey = "awdc" + _userId;
		spentCurrencyKey = "spec" + _userId;
		ownedCurrencyKey = "own" + _userId;
		TapjoyPlugin.SetUserID(_userId);
		dontShowAlert = true;
		TapjoyPlugin.GetTapPoints();
	}
	
	public static int GetCurrencyAmmount()
	{
		int awardCurrency = PlayerPrefs.GetInt(awardCurrencyKey, 0);
		int spentCurrency = PlayerPrefs.GetInt(spentCurrencyKey, 0);
		int ownedCurrency = PlayerPrefs.GetInt(ownedCurrencyKey, -1);
		// -1 means no balance has been stored yet and counts as 0. For example, owned 100, award
		// 20 and spent 30 give 90.
		if (ownedCurrency == -1) ownedCurrency = 0;
		return ownedCurrency + awardCurrency - spentCurrency;
	}
	
	public static void ShowTapjoyOffersWall()
	{
		shouldShowDisplayAd = false;
		TapjoyPlugin.ShowOffers();
	}
	
	public static bool IsDailyRewardAdAvailable()
	{
		return dailyRewardAdAvailable;
	}
	
	public static void ShowDailyRewardAd()
	{
		TapjoyPlugin.ShowDailyRewardAd();
	}
	
	public static void ShowDisplayAd()
	{
	}
	
	public static void HideDisplayAd()
	{
	}
	
	public static void ShowFullScreenAd()
	{
	}
	
	public static bool IsAdColonyV4VCAvailable()
	{
		return false;
	}
	
	public static void ShowAdColonyV4VC()
	{
	}
	
	public static void AddCurrency(int _ammount)
	{
		// Only the pending award grows. The server learns of it at the next SyncCurrency.
		int awardCurrency = PlayerPrefs.GetInt(awardCurrencyKey, 0);
		PlayerPrefs.SetInt(awardCurrencyKey, awardCurrency + _ammount);
	}
	
	public static void SyncCurrency()
	{
		dontShowAlert = true;
		int awardCurrency = PlayerPrefs.GetInt(awardCurrencyKey, 0);
		int spentCurrency = PlayerPrefs.GetInt(spentCurrencyKey, 0);
		
		// Awards go before spends. When both are pending, only the award is sent here, and
		// TapPointsAwarded then sends the spend.
		if (awardCurrency > 0) {
			currencyIsBusy = true;
			currencyIsSyncing = true;
			TapjoyPlugin.AwardTapPoints(awardCurrency);
		} else if (spentCurrency > 0) {
			currencyIsSyncing = true;
			currencyIsBusy = true;
			TapjoyPlugin.SpendTapPoints(spentCurrency);
		}
		
		UnityEngine.Debug.Log("sync currency - spent: " + spentCurrency + " awarded " + awardCurrency);
	}
	
	public static void PayCurrency(int _ammount)
	{
		int ownedCurrency = GetCurrencyAmmount();
		// A payment larger than the balance is silently ignored. For example, a balance of 90 and
		// a payment of 100 change nothing. Otherwise the payment is recorded as a pending spend.
		if (ownedCurrency >= _ammount) {
			int spentCurrency = PlayerPrefs.GetInt(spentCurrencyKey, 0);
			PlayerPrefs.SetInt(spentCurrencyKey, spentCurrency + _ammount);
		}
	}
	
	public virtual void TapjoyConnectSuccess(string message)
	{
		UnityEngine.Debug.Log("Tapjoy TapjoyConnectSuccess " + message);
		
		// The plugin can report a failure through this success callback with the message "connect
		// failed".
		if (message == "connect failed") return;
		
		isConnected = true;
		
		if (!Config.isForPaidVersion) {
			TapjoyPlugin.GetDisplayAd();
			TapjoyPlugin.GetFullScreenAd();
		}
	}
	
	public virtual void TapjoyConnectFail(string message)
	{
		UnityEngine.Debug.Log("Tapjoy TapjoyConnectFail " + message);
		
		isConnected = false;
	}
	
	public virtual void TapPointsLoaded(string message)
	{
		UnityEngine.Debug.Log("Tapjoy callback " + message);
		
		if (message == "connect failed") return;
		
		// During a sync, the reply only clears the busy flag; the award and spend callbacks
		// request a fresh refresh afterwards.
		currencyIsBusy = false;
		if (!currencyIsSyncing) {
			int tapPoints = TapjoyPlugin.QueryTapPoints();
			int serverOwnedCurrency = PlayerPrefs.GetInt(ownedCurrencyKey, -1);
			// On the first check after a reset, a value that differs from the stored one is
			// queried once more before being trusted. For example, stored 100 and server 120 leads
			// to a second query, and the next answer is stored.
			if (!currencyCheckPerformed && serverOwnedCurrency != -1 && tapPoints != serverOwnedCurrency) {
				currencyIsBusy = true;
				TapjoyPlugin.GetTapPoints();
			} else {
				UnityEngine.Debug.Log("currency loaded " + tapPoints + " awarded " + PlayerPrefs.GetInt(awardCurrencyKey, 0) + " spent " + PlayerPrefs.GetInt(spentCurrencyKey, 0));
				PlayerPrefs.SetInt(ownedCurrencyKey, tapPoints);
				if (!nouserCurrencyLoaded) {
					IncentivizedAdManager.SyncCurrency();
					nouserCurrencyLoaded = true;
				}
			}
			
			currencyCheckPerformed = true;
		}
	}
	
	public virtual void TapPointsLoadedError(string message)
	{
		currencyIsBusy = false;
		UnityEngine.Debug.Log("Tapjoy TapPointsLoadedError " + message);
	}
	
	public virtual void TapPointsSpent(string message)
	{
		UnityEngine.Debug.Log("Tapjoy TapPointsSpent " + message);
		// The spend sent to the server is folded into owned and cleared, then a refresh runs with
		// the check reset.
		PlayerPrefs.SetInt(ownedCurrencyKey, PlayerPrefs.GetInt(ownedCurrencyKey, 0) - PlayerPrefs.GetInt(spentCurrencyKey, 0));
		PlayerPrefs.SetInt(spentCurrencyKey, 0);
		PlayerPrefs.Save();
		currencyIsSyncing = false;
		currencyIsBusy = true;
		currencyCheckPerformed = false;
		TapjoyPlugin.GetTapPoints();
	}
	
	public virtual void TapPointsSpendError(string message)
	{
		UnityEngine.Debug.Log("Tapjoy TapPointsSpendError " + message);
		// The spend stays pending for a later sync, and the balance is refreshed.
		currencyIsSyncing = false;
		currencyIsBusy = true;
		TapjoyPlugin.GetTapPoints();
	}
	
	public virtual void TapPointsAwarded(string message)
	{
		UnityEngine.Debug.Log("Tapjoy TapPointsAwarded " + message);
		// The award is folded into owned, then any pending spend is sent or the balance refreshed.
		// The award key is zeroed only after that choice.
		PlayerPrefs.SetInt(ownedCurrencyKey, PlayerPrefs.GetInt(ownedCurrencyKey, 0) + PlayerPrefs.GetInt(awardCurrencyKey, 0));
		int spentCurrency = PlayerPrefs.GetInt(spentCurrencyKey, 0);
		
		if (spentCurrency != 0) {
			currencyIsSyncing = true;
			currencyIsBusy = true;
			TapjoyPlugin.SpendTapPoints(spentCurrency);
		} else {
			currencyIsSyncing = false;
			currencyIsBusy = true;
			currencyCheckPerformed = false;
			TapjoyPlugin.GetTapPoints();
		}
		
		PlayerPrefs.SetInt(awardCurrencyKey, 0);
		PlayerPrefs.Save();
	}
	
	public virtual void TapPointsAwardError(string message)
	{
		UnityEngine.Debug.Log("Tapjoy TapPointsAwardError " + message);
		// The award stays pending; a pending spend is still sent, otherwise the balance is
		// refreshed.
		int spentCurrency = PlayerPrefs.GetInt(spentCurrencyKey, 0);
		
		if (spentCurrency != 0) {
			currencyIsSyncing = true;
			currencyIsBusy = true;
			TapjoyPlugin.SpendTapPoints(spentCurrency);
		} else {
			currencyIsSyncing = false;
			currencyIsBusy = true;
			TapjoyPlugin.GetTapPoints();
		}
	}
	
	public virtual void CurrencyEarned(string message)
	{
		UnityEngine.Debug.Log("Tapjoy CurrencyEarned " + message);
		dontShowAlert = false;
		// Earned currency is fetched now unless a sync is running, in which case the refresh after
		// the sync picks it up.
		if (!currencyIsSyncing)
			TapjoyPlugin.GetTapPoints();
	}
	
	public virtual void FullScreenAdLoaded(string message)
	{
		UnityEngine.Debug.Log("Tapjoy FullScreenAdLoaded " + message);
		tapjoyFullScreenAdLoaded = true;
		// If a show was requested, the ad is shown at once and both flags are cleared.
		if (shouldShowFullScreenAd) {
			TapjoyPlugin.ShowFullScreenAd();
			tapjoyFullScreenAdLoaded = false;
			shouldShowFullScreenAd = false;
		}
	}
	
	public virtual void FullScreenAdError(string message)
	{
		UnityEngine.Debug.Log("Tapjoy FullScreenAdError " + message);
		tapjoyFullScreenAdLoaded = false;
		if (shouldShowFullScreenAd) shouldShowFullScreenAd = false;
	}
	
	public virtual void DailyRewardAdLoaded(string message)
	{
		UnityEngine.Debug.Log("Tapjoy DailyRewardAdLoaded " + message);
		dailyRewardAdAvailable = true;
	}
	
	public virtual void DailyRewardAdError(string message)
	{
		UnityEngine.Debug.Log("Tapjoy DailyRewardAdError " + message);
		dailyRewardAdAvailable = false;
	}
	
	public virtual void DisplayAdLoaded(string message)
	{
		UnityEngine.Debug.Log("Tapjoy DisplayAdLoaded " + message);
		// A loaded display ad is shown only when shouldShowDisplayAd is set, and hidden otherwise.
		if (shouldShowDisplayAd) TapjoyPlugin.ShowDisplayAd();
		else TapjoyPlugin.HideDisplayAd();
	}
	
	public virtual void DisplayAdError(string message)
	{
		UnityEngine.Debug.Log("Tapjoy DisplayAdError " + message);
	}
	
	public virtual void VideoAdStart(string message)
	{
		UnityEngine.Debug.Log("Tapjoy VideoAdStart " + message);
		// Music fades out for the video and back in on error or completion.
		MusicManager.instance.FadeOutMusic();
	}
	
	public virtual void VideoAdError(string message)
	{
		UnityEngine.Debug.Log("Tapjoy VideoAdError " + message);
		MusicManager.instance.FadeInMusic();
	}
	
	public virtual void VideoAdComplete(string message)
	{
		UnityEngine.Debug.Log("Tapjoy VideoAdComplete " + message);
		// A finished video may have earned currency, so tap points are refreshed.
		TapjoyPlugin.GetTapPoints();
		MusicManager.instance.FadeInMusic();
	}
}
