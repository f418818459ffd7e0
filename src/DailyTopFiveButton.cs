/*
 * When released, asks the game over menu to load the world scores.
 */
using UnityEngine;
 
[System.Serializable]
public class DailyTopFiveButton : MonoBehaviour {
	
	public	GameOverMenu gameOverMenu;
	
	public virtual void ButtonUp () {
		gameOverMenu.LoadWorldScores();
	}
}
