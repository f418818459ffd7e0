/*
 * Holds the description and reward labels of one displayed mission row.
 */
using UnityEngine;

[System.Serializable]
public class MissionElement : MonoBehaviour
{

	public exSpriteFont descriptionLabel;
	public exSpriteFont rewardLabel;
	
	public virtual void Main ()
	{
	}
	
}
