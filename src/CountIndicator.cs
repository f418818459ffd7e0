/*
 * Holds references to a text label and a sprite for an indicator.
 */
using UnityEngine;
 
[System.Serializable]
public class CountIndicator : MonoBehaviour {
	
	public	exSpriteFont	label;
	public	exSprite		sprite;
}
