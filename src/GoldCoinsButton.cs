/*
 * Shows the player's coin balance on a label, refreshed every frame, and on click fades the screen
 * out over half a second before loading the coin shop scene.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GoldCoinsButton : MonoBehaviour
{
	public UILabel coinsLabel;
	
	public virtual IEnumerator OnClick ()
	{
		FadeInOut.instance.FadeIn(0.5f);
		// Waits out the fade so the scene switch happens on a dark screen.
		yield return new WaitForSeconds(0.5f);

		Application.LoadLevel("BuyCoinsScene");
		yield break;
	}
	
	public virtual void Start ()
	{
		if(coinsLabel && !CurrencyManager.IsCurrencyAvailable())
			coinsLabel.text = "offline";

		if(coinsLabel && CurrencyManager.IsCurrencyBusy())
			coinsLabel.text = "...";
	}
	
	public virtual void Update ()
	{
		if(coinsLabel)
		{
			if(CurrencyManager.IsCurrencyAvailable())
			{
				if(CurrencyManager.IsCurrencyBusy())
					coinsLabel.text = "...";
				else
				{
					int ammount = CurrencyManager.GetCurrencyAmmount();
					coinsLabel.text = string.Empty + ammount;
				}
			} else
				coinsLabel.text = "offline";
		}
	}
}
