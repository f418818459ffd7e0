/*
 * Shows the shop, a no-purchases label or a loading label according to IAPManager state. OnEnable
 * chooses between the shop and the empty label from whether the purchase list loaded, and Update
 * switches to the loading label while IAPManager works and back to the shop when it stops. The
 * back button is shown only in in-game mode.
 */
using UnityEngine;

[System.Serializable]
public class IAPScreen : MonoBehaviour
{
	public Transform loadingLabel;
	public Transform noIAPLabel;
	public Transform shopElements;
	public Transform backButton;
	
	public bool configureForInGame;
	
	private bool loadingVisible;
	
	
	public IAPScreen ()
	{
		// Default applied before serialized scene values, which may override it.
		configureForInGame = true;
	}

	
	public virtual void  Start ()
	{
		if (!configureForInGame)
			FadeInOut.instance.FadeOut(0.5f);
	}
	
	public virtual void  OnEnable ()
	{
		noIAPLabel.gameObject.SetActiveRecursively(false);
		loadingLabel.gameObject.SetActiveRecursively(false);
		shopElements.gameObject.SetActiveRecursively(false);
		if (configureForInGame)
			backButton.gameObject.SetActiveRecursively(true);
		else
			backButton.gameObject.SetActiveRecursively(false);
		
		if (!IAPManager.PurhasesListLoaded())
			noIAPLabel.gameObject.SetActiveRecursively(true);
		else
			shopElements.gameObject.SetActiveRecursively(true);
			
	}
	
	public virtual void  Update ()
	{
		// loadingVisible makes each branch run once per transition instead of every frame.
		if (IAPManager.IsWorking() && !loadingVisible)
		{
			noIAPLabel.gameObject.SetActiveRecursively(false);
			loadingLabel.gameObject.SetActiveRecursively(true);
			shopElements.gameObject.SetActiveRecursively(false);
			if (configureForInGame)
				backButton.gameObject.SetActiveRecursively(false);
			
			loadingVisible = true;
		}else
		if (loadingVisible && !IAPManager.IsWorking())
		{
			noIAPLabel.gameObject.SetActiveRecursively(false);
			loadingLabel.gameObject.SetActiveRecursively(false);
			shopElements.gameObject.SetActiveRecursively(true);
			if (configureForInGame)
				backButton.gameObject.SetActiveRecursively(true);
			
			loadingVisible = false;
		}
	}
	
	public virtual void  Main ()
	{
	}
}
