using UnityEngine;

[System.Serializable]
public class MoreGamesButton : MonoBehaviour
{

	public virtual void ButtonUp ()
	{
		Application.OpenURL("http://list.moregames.example/android?language=en&tag=elderel");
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
