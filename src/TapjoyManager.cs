/*
 * Turns on Tapjoy logging and registers "TapjoyManager" as the callback handler; Connect then
 * requests a connection with per-platform credentials and a display ad, and the two callback
 * methods log the outcome.
 */
using UnityEngine;
using System;

[Serializable]
public class TapjoyManager : MonoBehaviour
{
	public virtual void Start ()
	{
		TapjoyPlugin.EnableLogging(true);
		TapjoyPlugin.SetCallbackHandler("TapjoyManager");
	}

	public static void Connect()
	{
        if(Application.platform == RuntimePlatform.Android)
		{
			// android app id
			TapjoyPlugin.RequestTapjoyConnect(string.Empty, string.Empty);
		}
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// ios app id
			TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
		}
		
		// Requested on every platform, including ones where no connect request was made.
		TapjoyPlugin.GetDisplayAd();
	}
	
	public virtual void TapjoyConnectSuccess(string message)
	{
		Debug.Log(message);
	}
	
	public virtual void TapjoyConnectFail(string message)
	{
		Debug.Log(message);
	}
}
