/*
 * On button release, activates the new menu object and then deactivates the old one.
 */
using UnityEngine;

[System.Serializable]
public class InGameWindowSwitch : MonoBehaviour
{

	public GameObject oldMenu;
	public GameObject newMenu;
	
	public virtual void ButtonUp ()
	{
		newMenu.SetActiveRecursively(true);
		oldMenu.SetActiveRecursively(false);
	}
	
	public virtual void Main ()
	{
	}
	
}
