/*
 * On entry hides the display ad when connected, refreshes connection state and fades in.
 */
using UnityEngine;
using System;

[Serializable]
public class UpgradeShop : MonoBehaviour
{
	public virtual void Start ()
	{
		if(IncentivizedAdManager.IsConnected())
		   IncentivizedAdManager.HideDisplayAd();

		Config.UpdateInternetConnection();
		FadeInOut.instance.FadeOut(0.5f);
	}
}
