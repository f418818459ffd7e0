using UnityEngine;
using System.Collections;

/// <summary>
/// After the click animation ends, runs a half-second FadeIn, waits it out, then loads the
/// UpgradeShopMenu scene.
/// </summary>
[System.Serializable]
public class UpgradesButton : MonoBehaviour {
	public virtual IEnumerator ClickAnimationFinished(){
		
		FadeInOut.instance.FadeIn(0.5f);
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("UpgradeShopMenu");
	}
}
