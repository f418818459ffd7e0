/*
 * Plays the intro movie full screen on black, scaled to fit while keeping its aspect ratio, and
 * stops it on any input.
 */
using UnityEngine;

[System.Serializable]
public class IntroButton : MonoBehaviour {
	public virtual void OnClick() {
		Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
	}
}
