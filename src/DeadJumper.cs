/*
 * Drives a ghost that rises from a start point with a sideways sine sway and deactivates itself
 * after climbing about a screen height. Start places the ghost just below the start_pad object and
 * leaves it inactive. SetGhostPosition moves it and resets the start point just below the new
 * spot, and Reset returns it to the start point. Update moves it only inside the band from the
 * start y up to one screen height plus one sprite height above it.
 */
using UnityEngine;
 
[System.Serializable]
public class DeadJumper : MonoBehaviour {
	
	public	Transform	deadSprite;
	public	AudioClip	mDeathPlayerSound;
	
	private	exSprite	exSpriteObj;
	
	private	bool	mIsSinReverted = false;
	private	float	mAngle = 0;
	private	float	mVelocity = 30;
	private	Vector3	mStartPosition;
	
	private bool isDestroyed = false;
	
	private Transform mStartPad;

	public virtual void Start() {
		exSpriteObj = deadSprite.GetComponent<exSprite>();
		
		// start position for ghost object
		mStartPad = GameObject.Find("start_pad").transform;
		// The start is one sprite height below the pad, at z -5.
		mStartPosition = new Vector3(0, mStartPad.position.y - exSpriteObj.height, -5);
		transform.position = mStartPosition;
		
		Reset();
		transform.gameObject.SetActiveRecursively(false);
	}
	
	public virtual void Reset() {
		mIsSinReverted = false;
		mAngle = 0;
		mVelocity = 30;
		isDestroyed = false;
		transform.position = mStartPosition;
	}
		
	public virtual void Update () {
		if (transform.position.y >= mStartPosition.y && transform.position.y < (mStartPosition.y+Config.screenHeight+exSpriteObj.height))
		{
			if (!mIsSinReverted) {
				// The angle runs backward when mIsSinReverted is set, and in both directions it
				// wraps to stay within 0 to 2π.
				mAngle += Time.deltaTime;
				if (mAngle > 2*Mathf.PI)
					mAngle -= 2*Mathf.PI;
			} else {
				mAngle -= Time.deltaTime;
				if (mAngle < 0)
					mAngle += 2*Mathf.PI;
			}
			
			// The sideways shift each frame is sin(angle) times displayScale; the upward speed is
			// 4 × mVelocity, so 120 units per second at the default of 30.
			transform.position += new Vector3(Mathf.Sin(mAngle)*Config.displayScale, 4*mVelocity*Time.deltaTime);
			return;
		}
		
		// Once above the band, the ghost is hidden. Below the start, it is snapped up to the start
		// y so the next frame moves it again.
		if (transform.position.y > (mStartPosition.y+Config.screenHeight+exSpriteObj.height))
		{
			transform.gameObject.SetActiveRecursively(false);
		}
		else if (transform.position.y < mStartPosition.y)
		{
			Vector3 position = transform.position;
			position.y = mStartPosition.y;
			transform.position = position;
		}
	}
	
	public virtual void SetGhostPosition(Vector3 _vec) {
		Vector3 position = transform.position;
		position.x = _vec.x;
		transform.position = position;
		position = transform.position;
		position.y = _vec.y;
		transform.position = position;
		// for movement from top to bottom
		mStartPosition = new Vector3(transform.position.x, transform.position.y - exSpriteObj.height,  transform.position.z);
	}
	
	public virtual void PlayGhostSound() {
		MusicManager.instance.PlayClip(mDeathPlayerSound);
	}
		
}
