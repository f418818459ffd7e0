/*
 * Shows this logout button only while a Facebook session exists, checked once at Start, and ends
 * that session when clicked.
 */
using UnityEngine;

[System.Serializable]
public class FBLogoutButton : MonoBehaviour {
	public virtual void Start() {
		if (!FacebookiOSManager.IsLoggedIn() && gameObject.active) {
			gameObject.SetActiveRecursively(false);
		} else if (FacebookiOSManager.IsLoggedIn() && !gameObject.active) {
			gameObject.SetActiveRecursively(true);
		}
	}

	public virtual void OnClick() {
		FacebookiOSManager.Logout();
	}
}
