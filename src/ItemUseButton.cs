/*
 * A HUD item button that, when released while the jumper is alive and not falling, enables its
 * item, sets the saved count to zero and hides itself.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemUseButton : MonoBehaviour
{
	public exSprite sprite;
	public String itemKey;
	
	public void ButtonUp()
	{
		if(!String.IsNullOrEmpty(itemKey))
		{
			if(GameplayManager.instance.jumper.IsDead() || GameplayManager.instance.jumper.IsFallingDown())
				return;
			
			GameplayManager.instance.jumper.enableItem( itemKey );
			SaveManager.SetInt(itemKey, 0);
			itemKey = null;
			gameObject.SetActiveRecursively(false);
		}
	}
}
