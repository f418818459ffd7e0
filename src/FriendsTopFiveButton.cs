/*
 * When released, asks the game over menu to load the friends' scores.
 */
using UnityEngine;
 
[System.Serializable]
public class FriendsTopFiveButton : MonoBehaviour {
	
	public	GameOverMenu gameOverMenu;
	
	public virtual void ButtonUp () {
		gameOverMenu.LoadFriendsScores();
	}
}
