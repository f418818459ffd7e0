/*
 * Take-off button that overwrites the saved equipped cloth key with the literal "none".
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameClothTakeOff : MonoBehaviour
{
	private string clothKey;
	
	public InGameClothTakeOff()
	{
	}
	
	public void SetClothKey(string _key)
	{
		clothKey = _key;
	}

	public void ButtonUp()
	{
		SaveManager.SetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, "none");
	}
}
