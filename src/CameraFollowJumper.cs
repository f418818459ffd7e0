/*
 * Moves the main camera vertically to follow the jumper. A scroll value goes up when the jumper
 * rises above 60% of the viewport height, and the camera's y is set to that value every frame,
 * never below zero.
 */
using UnityEngine;
 
[System.Serializable]
public class CameraFollowJumper : MonoBehaviour {
	
	public	Jumper	jumper;
	
	public	float	mBricksScrollY = 0;
	
	public virtual void Start () {
		Reset();
	}
	
	public virtual void Reset() {
		mBricksScrollY = 0;
		Vector3 cameraPosition = Camera.main.transform.position;
		cameraPosition.y = 0;
		Camera.main.transform.position = cameraPosition;
	}
	
	public virtual void Update () {
		Vector3 jumperPos = jumper.displayObject.position;
		Vector3 viewportPosition = camera.WorldToViewportPoint(jumperPos);
		// When the jumper is below the viewport, the scroll drops by the overshoot and the jumper
		// is told it is falling.
		if (viewportPosition.y < 0) {
			mBricksScrollY += viewportPosition.y * Config.screenHeight;
			jumper.OnFallingDown();
		}
		
		// For example, a viewport y of 0.7 with screenHeight 960 raises the scroll by 96.
		float jumperInputShift = viewportPosition.y - 0.6f;
		if (jumperInputShift > 0) {
			mBricksScrollY += jumperInputShift * Config.screenHeight;
		}
		
		if (mBricksScrollY < 0)
			mBricksScrollY = 0;
		
		Vector3 cameraPosition = Camera.main.transform.position;
		cameraPosition.y = mBricksScrollY;
		Camera.main.transform.position = cameraPosition;
	}
}
