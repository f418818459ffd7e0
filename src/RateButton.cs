using UnityEngine;

[System.Serializable]
public class RateButton : MonoBehaviour
{

	public virtual void ButtonUp ()
	{
		Application.OpenURL("http://play.google.com/store/apps/details?id=pl.quavilia.fatjump");
	}
	
	public virtual void OnClick ()
	{
		// Both input paths lead to the same action.
		ButtonUp();
	}
	
	public virtual void Main ()
	{
	}
	
}
