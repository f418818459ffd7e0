/*
 * Equip button that plays a sound and saves its cloth key as the equipped one;
 * InGameClothShopElement reads that saved key to swap its buttons.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameClothEquip : MonoBehaviour
{
	private string clothKey;
	
	public AudioClip equipSound;
	
	public InGameClothEquip()
	{
	}    
	
	public void SetClothKey(string _key)
	{
		clothKey = _key;
	}
	
	public void ButtonUp()
	{
		MusicManager.instance.PlayClip(equipSound);
		SaveManager.SetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, clothKey);
	}
}
