/*
 * Toggles the saved tutorial flag between 1 and 0 on click and shows it in the label as On or Off;
 * an unset flag counts as 1, so it reads On.
 */
using UnityEngine;

[System.Serializable]
public class TutorialOnOffButton : MonoBehaviour
{

	public UILabel label;
	
	public virtual void OnClick () 
	{
		if(SaveManager.GetInt(SaveManager.KEY_TUTORIAL_ENABLED, 1) == 0)
		{
			label.text = "On";
			SaveManager.SetInt(SaveManager.KEY_TUTORIAL_ENABLED, 1);
		}
		else
		{
			label.text = "Off";
			SaveManager.SetInt(SaveManager.KEY_TUTORIAL_ENABLED, 0);
		}
	}	
	
	public virtual void OnEnable ()
	{
		if(SaveManager.GetInt(SaveManager.KEY_TUTORIAL_ENABLED, 1) == 1)
			label.text = "On";
		else
			label.text = "Off";
	}
	
	public virtual void Main ()
	{
	}
	
}
