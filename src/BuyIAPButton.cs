/*
 * Shows the price of its product once the purchase list is loaded, and asks for that product to be
 * bought when the button is released.
 */
using UnityEngine;
 
[System.Serializable]
public class BuyIAPButton : MonoBehaviour {
	
	public  int productNumber;
	public	exSpriteFont priceLabel;
	
	public virtual void Start () {
		// if cached response exist
		if (IAPManager.PurhasesListLoaded()) 
			priceLabel.text = IAPManager.GetProductPriceString(productNumber);
	}
	
	public virtual void ButtonUp () {
		IAPManager.BuyProduct(productNumber);
	}
	
}
