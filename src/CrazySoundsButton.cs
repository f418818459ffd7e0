/*
 * Passes a click to the options screen's instance, which flips the crazy-sounds setting.
 */
using UnityEngine;

[System.Serializable]
public class CrazySoundsButton : MonoBehaviour {
	public bool isOn;
	public virtual void Start(){
	}
	public virtual void OnClick() {
		OptionsManager.instance.ChanedCrazySoundsState();
	}
}
