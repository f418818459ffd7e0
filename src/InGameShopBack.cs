/*
 * Back button that deactivates the shop menu and reactivates the game-over menu in its place.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameShopBack : MonoBehaviour
{
	public InGameShopMenu shopMenu;
	public GameOverMenu gameOverMenu;
	
	public InGameShopBack()
	{
	}
	
	public void ButtonUp()
	{
		shopMenu.gameObject.SetActiveRecursively(false);
		gameOverMenu.gameObject.SetActiveRecursively(true);
	}
}
