/*
 * Shows this login button only while no Facebook session exists, checked once at Start, and starts
 * a Facebook login when clicked.
 */
using UnityEngine;

[System.Serializable]
public class FBLoginButton : MonoBehaviour {
	public virtual void Start() {
		if (FacebookiOSManager.IsLoggedIn() && gameObject.active) {
			gameObject.SetActiveRecursively(false);
		} else if (!FacebookiOSManager.IsLoggedIn() && !gameObject.active) {
			gameObject.SetActiveRecursively(true);
		}
	}

	public virtual void OnClick() {
		FacebookiOSManager.Login();
	}
}
