/*
 * On click, starts a half-second FadeIn, waits it out, then loads the MainMenu scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OptionsBackButton : MonoBehaviour {
	public virtual IEnumerator OnClick(){
		
		FadeInOut.instance.FadeIn(0.5f);
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("MainMenu");
	}
}
