/*
 * Opens a fixed Twitter page through Application.OpenURL when clicked.
 */
using UnityEngine;

[System.Serializable]
public class TwitterButton : MonoBehaviour {
	public virtual void OnClick(){
		Application.OpenURL("https://twitter.com/ExampleStudio");
	}
}
