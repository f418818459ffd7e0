/*
 * Shows the player's coin amount, "..." while currency is busy, or "offline" when currency is
 * unavailable, refreshing every frame.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameShopCoins : MonoBehaviour
{
	public exSpriteFont coinsLabel;
	
	public InGameShopCoins()
	{
	}
	
	public void OnClick()
	{
	}
	
	public void Start()
	{
		if (!CurrencyManager.IsCurrencyAvailable())
			coinsLabel.text = "offline";
		
		// This is checked second, so a busy state overrides "offline" before the first Update.
		if (CurrencyManager.IsCurrencyBusy())
			coinsLabel.text = "...";
	}
	
	public void Update()
	{
		if (CurrencyManager.IsCurrencyAvailable())
		{
			if (CurrencyManager.IsCurrencyBusy())
				coinsLabel.text = "...";
			else
			{
				var amount = CurrencyManager.GetCurrencyAmmount();
				coinsLabel.text = "" + amount;
			}	
		}
		else
			coinsLabel.text = "offline";
	}
}
