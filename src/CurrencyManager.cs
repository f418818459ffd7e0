/*
 * Thin static wrapper that forwards currency checks and changes to IncentivizedAdManager;
 * PayCurrency adds the amount to the coins-spent statistic before paying.
 */
using System;
using UnityEngine;

[Serializable]
public class CurrencyManager : MonoBehaviour {

	public static bool IsCurrencyAvailable() {
		return IncentivizedAdManager.IsConnected();
	}
	
	public static bool IsCurrencyBusy() {
		return IncentivizedAdManager.IsCurrencyBusy();
	}
	
	public static int GetCurrencyAmmount()
	{
		return IncentivizedAdManager.GetCurrencyAmmount();
	}
	
	public static void AddCurrency(int _ammount, bool _showAlert)
	{
		IncentivizedAdManager.AddCurrency(_ammount);
	}
	
	public static void PayCurrency(int _ammount)
	{
		// Example: a balance of 50 ignores a request to pay 80; paying 30 adds 30 to the
		// statistic.
		if(IncentivizedAdManager.GetCurrencyAmmount() >= _ammount)
		{
			SaveManager.SetInt(
				SaveManager.KEY_STAT_COINS_SPENT, 
				SaveManager.GetInt(SaveManager.KEY_STAT_COINS_SPENT, 0) + _ammount
				);

			IncentivizedAdManager.PayCurrency(_ammount);
		}
	}
	
}
