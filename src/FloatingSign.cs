/*
 * Moves a sprite or text label upward at speed units per second, fades it out over its last 0.3
 * seconds, and destroys it after one second.
 */
using UnityEngine;
 
[System.Serializable]
public class FloatingSign : MonoBehaviour {
	
	public	float	speed	= 125;
	
	private	float	time	= 0;
	private	exSprite	sprite;
	private	exSpriteFont	spriteFont;
	private	Transform	myTransform;
	
	public virtual void Start () {
		myTransform = transform;
		sprite = myTransform.GetComponent<exSprite>();
		spriteFont = myTransform.GetComponent<exSpriteFont>();
	}
	
	public virtual void Update () {
		time += Time.deltaTime;
		
		Vector3 position = myTransform.position;
		position.y += Time.deltaTime * speed;
		myTransform.position = position;
		if (time > 0.7f) {
			// For example, at time 0.85 the alpha is 1 − 0.15/0.3 = 0.5, and it reaches 0 at time
			// 1.0.
			float alpha = 1-((time-0.7f)/0.3f);
			if (sprite) {
				Color tempColor = sprite.color;
				tempColor.a = alpha;
				sprite.color = tempColor;
			}
			if (spriteFont) {
				// Text fades through both of its gradient colors.
				Color tempColor2 = spriteFont.botColor;
				tempColor2.a = alpha;
				spriteFont.botColor = tempColor2;
				tempColor2 = spriteFont.topColor;
				tempColor2.a = alpha;
				spriteFont.topColor = tempColor2;
			}
		}
		if (time >= 1)
			Destroy(gameObject);
	}
}
