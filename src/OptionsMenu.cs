/*
 * On scene start, hides the ad banner and runs a half-second FadeOut on the shared fader.
 */
using UnityEngine;

[System.Serializable]
public class OptionsMenu : MonoBehaviour {
	public virtual void Start(){
		AdUnionInstance.instance.HideBanner();
		FadeInOut.instance.FadeOut(0.5f);
	}
}
