/*
 * Sets the orthographic size to half of Config.screenHeight, so the camera views
 * Config.screenHeight world units vertically.
 */
using UnityEngine;

[System.Serializable]
public class SetCameraSize : MonoBehaviour {
	public virtual void Start(){
		transform.camera.orthographicSize = Config.screenHeight / 2f;
	}
}
