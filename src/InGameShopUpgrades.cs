/*
 * On button release, rebuilds the shop menu with only the upgrade rows.
 */
using UnityEngine;

[System.Serializable]
public class InGameShopUpgrades : MonoBehaviour
{

	public InGameShopMenu shopMenu;
	
	public virtual void ButtonUp ()
	{
		shopMenu.ClearMenu();
		shopMenu.DisplayUpgrades();
	}
	
	public virtual void Main ()
	{
	}
	
}
