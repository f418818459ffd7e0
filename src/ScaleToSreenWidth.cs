/*
 * Scales the object by screen width over 640, so on a 1280-wide screen it doubles and on 320 it
 * halves.
 */
using UnityEngine;

[System.Serializable]
public class ScaleToSreenWidth : MonoBehaviour {
	public virtual void Start(){
		transform.localScale *= Config.screenWidth / 640f;//640 is balanced width		
	}
}
