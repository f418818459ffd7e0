/*
 * Visible only while score posting to Facebook is off, checked once at Start; a click turns
 * posting on.
 */
using UnityEngine;

[System.Serializable]
public class FBScoreOnButton : MonoBehaviour {
	public virtual void Start() {
		if (ScoreManager.ShouldPostScoreToFacebook() && gameObject.active) {
			gameObject.SetActiveRecursively(false);
		} else if (!ScoreManager.ShouldPostScoreToFacebook() && !gameObject.active) {
			gameObject.SetActiveRecursively(true);
		}
	}

	public virtual void OnClick() {
		ScoreManager.SetShouldPostScoreToFacebook(true);
		// Posting needs a session, so a click while logged out also starts a login.
		if (!FacebookiOSManager.IsLoggedIn())
		{
			FacebookiOSManager.Login();
		}
	}
}
