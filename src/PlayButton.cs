/*
 * After the click animation ends, runs a half-second FadeIn, waits it out, then loads
 * LevelSelection through Config.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayButton : MonoBehaviour {
	public virtual IEnumerator ClickAnimationFinished(){

		FadeInOut.instance.FadeIn(0.5f);
		yield return new WaitForSeconds(0.5f);
		Config.LoadLevel("LevelSelection");
	}
}
