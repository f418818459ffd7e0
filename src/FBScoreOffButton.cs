/*
 * Visible only while scores are set to post to Facebook, checked once at Start; a click turns
 * posting off for ScoreManager.
 */
using UnityEngine;

[System.Serializable]
public class FBScoreOffButton : MonoBehaviour {
	public virtual void Start() {
		if (!ScoreManager.ShouldPostScoreToFacebook() && gameObject.active) {
			gameObject.SetActiveRecursively(false);
		} else if (ScoreManager.ShouldPostScoreToFacebook() && !gameObject.active) {
			gameObject.SetActiveRecursively(true);
		}
	}

	public virtual void OnClick() {
		ScoreManager.SetShouldPostScoreToFacebook(false);
	}
}
