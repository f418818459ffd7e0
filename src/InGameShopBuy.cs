/*
 * Shop button for an upgrade or item stored as a saved level under upgradeKey. Init must run
 * first: it captures the bar width and button, then draws the level, applies the item limit, sets
 * the enabled state and checks missions. A press calls UpgradeShopBuy.BuyUpgrade and, on a
 * non-negative result, redraws and rechecks missions. Each frame the item limit and affordability
 * are evaluated again.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameShopBuy : MonoBehaviour
{
	public AudioClip buySound;
	
	public exSpriteFont priceLabel;
	private exGUIButton button;
	
	public string upgradeKey;
	public int upgradeLevels = 10;
	public int upgradeStep = 1;
	public int constantPrice = -1;
	
	public exSprite fillBar;
	public exSprite icon1;
	public exSprite icon2;
	public exSprite icon3;
	
	/// <summary>
	/// Stays negative until Init records the bar's scene width; later Init calls keep that first
	/// value.
	/// </summary>
	private float fillBarMaxWidth = -1.0f;
	
	/// <summary>
	/// Compared against SHOP_TYPE_ITEM (0) or SHOP_TYPE_UPGRADE (1) to choose which mission checks
	/// and item limits apply.
	/// </summary>
	public int purchaseType;
	static public int SHOP_TYPE_ITEM = 0;
	static public int SHOP_TYPE_UPGRADE = 1;
	
	public InGameShopBuy()
	{
	}
	
	public void DisplayIcon1()
	{
		icon1.gameObject.SetActiveRecursively(true);
		icon2.gameObject.SetActiveRecursively(false);
		icon3.gameObject.SetActiveRecursively(false);
	}
	
	public void DisplayIcon2()
	{
		icon1.gameObject.SetActiveRecursively(false);
		icon2.gameObject.SetActiveRecursively(true);
		icon3.gameObject.SetActiveRecursively(false);
	}	
	
	public void DisplayIcon3()
	{
		icon1.gameObject.SetActiveRecursively(false);
		icon2.gameObject.SetActiveRecursively(false);
		icon3.gameObject.SetActiveRecursively(true);
	}	
	
	public void Init()
	{
		if (!(fillBarMaxWidth >= 0))
			fillBarMaxWidth = fillBar.width;
		
		button = (exGUIButton)(transform.GetComponent(typeof(exGUIButton)));
		UpdateLevel();
		UpdateItems();
		UpdateEnabled();
		CheckMissionLevel();
	}

	public void Start()
	{
	}
	
	public void UpdateLevel()
	{
		var level = SaveManager.GetInt(upgradeKey, 0);
		// The bar fills in proportion to level, e.g. max width 200 at level 3 of 10 gives 60.
		fillBar.width = fillBarMaxWidth * level / upgradeLevels;
		
		// At the top level the button is deactivated and no price is shown. Below it, levels 0–2
		// show icon1, 3–5 show icon2, and 6 or more show icon3.
		if (level >= upgradeLevels)
			gameObject.SetActiveRecursively(false);
		else
		{
			if (level <= 2)
				DisplayIcon1();
			else if (level <= 5)
				DisplayIcon2();
			else
				DisplayIcon3();
			
			priceLabel.text = "" + UpgradeShopBuy.GetCurrentPrice(upgradeKey, constantPrice);
		}
	}
	
	public void CheckMissionLevel()
	{
		// Mission checks are skipped when there is no gameplay manager instance.
		if (!GameplayManager.instance)
			return;
		
		if (purchaseType == SHOP_TYPE_UPGRADE)
		{
			var level = SaveManager.GetInt(upgradeKey, 0);		
			if (level >= upgradeLevels)	
				GameplayManager.instance.CheckSingleMission("mission_maxupgrade", 100);
			
			// The all-upgrades mission is rewarded only when all seven listed upgrade keys equal
			// UpgradeShopBuy.MAX_LEVEL.
			if (SaveManager.GetInt(SaveManager.KEY_UPGRADE_ROCKETS, 0) == UpgradeShopBuy.MAX_LEVEL &&
				SaveManager.GetInt(SaveManager.KEY_UPGRADE_SPRING, 0) == UpgradeShopBuy.MAX_LEVEL &&
				SaveManager.GetInt(SaveManager.KEY_UPGRADE_PROPELLER, 0) == UpgradeShopBuy.MAX_LEVEL &&
				SaveManager.GetInt(SaveManager.KEY_UPGRADE_WINGS, 0) == UpgradeShopBuy.MAX_LEVEL &&
				SaveManager.GetInt(SaveManager.KEY_UPGRADE_SHIELD, 0) == UpgradeShopBuy.MAX_LEVEL &&
				SaveManager.GetInt(SaveManager.KEY_UPGRADE_CHILI, 0) == UpgradeShopBuy.MAX_LEVEL &&
				SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0) == UpgradeShopBuy.MAX_LEVEL)
				GameplayManager.instance.CheckSingleMission("mission_allupgrades", 100);
		}
	}	

	public void ButtonUp()
	{
		var success = UpgradeShopBuy.BuyUpgrade(upgradeKey, upgradeLevels, upgradeStep, constantPrice);
		// A negative result means the purchase did not go through, so nothing is played, redrawn
		// or checked.
		if (success >= 0)
		{
			MusicManager.instance.PlayClip(buySound);
			UpdateLevel();
			if (GameplayManager.instance && purchaseType ==  SHOP_TYPE_ITEM)
				GameplayManager.instance.CheckSingleMission("mission_buy_item", 100);
			CheckMissionLevel();
		}
	}
	
	public void UpdateItems()
	{
		if (purchaseType == SHOP_TYPE_ITEM)
		{
			var counter = 0;
			
			if (SaveManager.GetInt(SaveManager.KEY_INSTANT_DIET_PILL, 0) > 0)
				counter++;
			if (SaveManager.GetInt(SaveManager.KEY_INSTANT_MEDIKIT, 0) > 0)
				counter++;
			if (SaveManager.GetInt(SaveManager.KEY_INSTANT_SPRING, 0) > 0)
				counter++;
			if (SaveManager.GetInt(SaveManager.KEY_INSTANT_PROPELLER, 0) > 0)
				counter++;
			if (SaveManager.GetInt(SaveManager.KEY_INSTANT_WINGS, 0) > 0)
				counter++;
			
			// Once three or more of the five instant items are owned, every item button hides
			// except the additional-rockets one.
			if (counter >= 3 && upgradeKey != SaveManager.KEY_ADDITIONAL_ROCKETS)
				gameObject.SetActiveRecursively(false);
		}
	}

	public void UpdateEnabled()
	{
		var canBuy = UpgradeShopBuy.CanBuy(UpgradeShopBuy.GetCurrentPrice(upgradeKey, constantPrice));
		// isDisabled is only written when it differs from the affordability result.
		if (!canBuy && !button.isDisabled)
			button.isDisabled = true;
		else if (canBuy && button.isDisabled)
			button.isDisabled = false;
	}

	public void Update()
	{
		UpdateItems();
		UpdateEnabled();
	}
}
