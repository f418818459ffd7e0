/*
 * Buy button for one piece of clothing. The shop element supplies its price and key. The button
 * stays disabled while the price is unaffordable, and a press pays once and saves the key as
 * owned.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameClothBuy : MonoBehaviour
{
	public exSpriteFont priceLabel;
	public AudioClip buySound;
	
	private exGUIButton button;

	private int price;
	private string clothKey;
	
	public InGameClothBuy()
	{
	}
	
	/// <summary>
	/// Update relies on the button component fetched here, so this call has to happen before Update
	/// runs.
	/// </summary>
	public void SetPrice(int _price)
	{
		button = (exGUIButton)(GetComponent(typeof(exGUIButton)));
		priceLabel.text = "" + _price;
		price = _price;
	}
	
	public void SetClothKey(string _key)
	{
		clothKey = _key;
	}
	
	public void ButtonUp()
	{
		if (!UpgradeShopBuy.CanBuy(price) || CurrencyManager.IsCurrencyBusy() || !CurrencyManager.IsCurrencyAvailable())
			return;
		
		var amount = SaveManager.GetInt(clothKey, 0);
		// Only a saved count of 0 leads to a purchase; an owned item ignores the press.
		if (amount == 0)
		{
			MusicManager.instance.PlayClip(buySound);
			gameObject.SetActiveRecursively(false);
			
			CurrencyManager.PayCurrency(price);
			SaveManager.SetInt(clothKey, 1);
			SaveManager.SaveData();
		}
	}	
	
	public void Update()
	{
		var canBuy = UpgradeShopBuy.CanBuy(price);
		if (!canBuy && !button.isDisabled)
			button.isDisabled = true;
		else if (canBuy && button.isDisabled)
			button.isDisabled = false;
	}	
}
