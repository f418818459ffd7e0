/*
 * Holds one shop row's labels, buy button and three icons, which InGameShopMenu fills in.
 */
using UnityEngine;

[System.Serializable]
public class InGameShopRow : MonoBehaviour
{

	public exSpriteFont titleLabel;
	public exSpriteFont descriptionLabel;
	public InGameShopBuy buyButton;
	public exSprite icon1;
	public exSprite icon2;
	public exSprite icon3;
	
	public virtual void Main ()
	{
	}
	
}
