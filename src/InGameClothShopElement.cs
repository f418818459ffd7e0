/*
 * One shop row for a cloth. It hands its key and price to its buy, equip and take-off buttons.
 * Each frame it shows exactly one of them, based on saved state.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameClothShopElement : MonoBehaviour
{
	public string clothKey;
	public int price;

	public InGameClothTakeOff clothTakeOffButton;
	public InGameClothBuy clothBuyButton;
	public InGameClothEquip clothEquipButton;
	
	public InGameClothShopElement()
	{
	}

	public void Start()
	{
		clothBuyButton.SetClothKey(clothKey);
		clothBuyButton.SetPrice(price);
		clothEquipButton.SetClothKey(clothKey);
		clothTakeOffButton.SetClothKey(clothKey);
		Update();
	}
	
	/// <summary>
	/// Re-running Start pushes the key and price to the buttons again each time the row is
	/// re-enabled.
	/// </summary>
	public void OnEnable()
	{
		Start();
	}
	
	public void Update()
	{
		var isCurrentCloth = false;
		var equipedCloth = SaveManager.GetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, null);
		// Equipped takes priority over owned: the take-off button shows and the owned count is not
		// checked.
		if (!String.IsNullOrEmpty(equipedCloth) && equipedCloth == clothKey)
		{
			clothBuyButton.gameObject.SetActiveRecursively(false);
			clothEquipButton.gameObject.SetActiveRecursively(false);
			clothTakeOffButton.gameObject.SetActiveRecursively(true);
			isCurrentCloth = true;
		}
		
		if (!isCurrentCloth)
		{
			var amount = SaveManager.GetInt(clothKey, 0);
			// A count of 0 means not bought, so only Buy shows; any other count shows Equip.
			if (amount == 0)
			{
				clothBuyButton.gameObject.SetActiveRecursively(true);
				clothEquipButton.gameObject.SetActiveRecursively(false);
				clothTakeOffButton.gameObject.SetActiveRecursively(false);
			}
			else
			{
				clothBuyButton.gameObject.SetActiveRecursively(false);
				clothEquipButton.gameObject.SetActiveRecursively(true);
				clothTakeOffButton.gameObject.SetActiveRecursively(false);
			}
		}
	}
}
