/*
 * Button that clears the shop menu and then fills it with items.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameShopItems : MonoBehaviour
{
	public InGameShopMenu shopMenu;

	public InGameShopItems()
	{
	}
	
	public void ButtonUp()
	{
		shopMenu.ClearMenu();
		shopMenu.DisplayItems();
	}
}
