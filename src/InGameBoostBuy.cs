/*
 * Drives a boost button for one target height. It maps destinationHeight to a saved boost key and
 * shows the price. Each frame it hides itself or fills its bar from saved state. A press pays once
 * and stores the key as 1.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameBoostBuy : MonoBehaviour
{
	public exSpriteFont coinsLabel;
	public Transform notAvailableLabel;
	public int destinationHeight;
	public int price;
	public exSprite fillBar;
	public AudioClip buySound;	
	
	/// <summary>
	/// This is the width the bar returns to once the boost is bought; -1 marks it as not yet taken
	/// from the sprite.
	/// </summary>
	private float fillBarMaxWidth;
	
	private string purchaseKey;
	
	private exGUIButton button;
	
	public InGameBoostBuy()
	{
		fillBarMaxWidth = -1;
	}

	public void Start()
	{
		// The width is captured before UpdateActiveElements sets it to zero, so the stored full
		// width is the one set in the scene.
		if (fillBarMaxWidth == -1)
			fillBarMaxWidth = fillBar.width;
		
		button = (exGUIButton)(transform.GetComponent(typeof(exGUIButton)));
		OnEnable();
	}
	
	public void OnEnable()
	{
		if (fillBarMaxWidth == -1)
			fillBarMaxWidth = fillBar.width;
		
		coinsLabel.text = "" + price;
		// Heights round up to the next tier, e.g. 15000 maps to the 20K key; above 50000 no key is
		// assigned here.
		if (destinationHeight <= 10000)
			purchaseKey = SaveManager.KEY_BOOST_10K;
		else if (destinationHeight <= 20000)
			purchaseKey = SaveManager.KEY_BOOST_20K;
		else if (destinationHeight <= 30000)
			purchaseKey = SaveManager.KEY_BOOST_30K;
		else if (destinationHeight <= 40000)
			purchaseKey = SaveManager.KEY_BOOST_40K;
		else if (destinationHeight <= 50000)
			purchaseKey = SaveManager.KEY_BOOST_50K;	
		
		UpdateActiveElements();
	}
	
	public void UpdateActiveElements()
	{
		var topHeight = SaveManager.GetInt(SaveManager.KEY_TOP_HEIGHT_STAT, 0);
		// The label is hidden once the saved top height reaches destinationHeight; below it the
		// whole object is deactivated instead.
		if (topHeight >= destinationHeight)
			notAvailableLabel.gameObject.SetActiveRecursively(false);
		else
			gameObject.SetActiveRecursively(false);
		
		var boost = SaveManager.GetInt(purchaseKey, 0);
		// An owned boost (any saved value above 0) deactivates the object and shows a full bar.
		if (boost > 0)
		{
			gameObject.SetActiveRecursively(false);
			fillBar.width = fillBarMaxWidth;
		}
		else
			fillBar.width = 0;
	}
	
	public void ButtonUp()
	{
		if (!UpgradeShopBuy.CanBuy(price) || CurrencyManager.IsCurrencyBusy() || !CurrencyManager.IsCurrencyAvailable())
			return;
		
		var boost = SaveManager.GetInt(purchaseKey, 0);
		if (boost == 0)
		{
			MusicManager.instance.PlayClip(buySound);
			gameObject.SetActiveRecursively(false);
			fillBar.width = fillBarMaxWidth;
			
			CurrencyManager.PayCurrency(price);
			SaveManager.SetInt(purchaseKey, 1);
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

		UpdateActiveElements();
	}	
}
