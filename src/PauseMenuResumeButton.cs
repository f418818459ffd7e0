/*
 * Closes the pause menu. ButtonDown hides it, restores the normal time scale and clears the pause
 * flag on the GameplayManager, which Start finds by name.
 */
using UnityEngine;

[System.Serializable]
public class PauseMenuResumeButton : MonoBehaviour {
	
    public GameObject pauseMenu;

    public GameplayManager gpMgr;

    public virtual void Start()
    {
        gpMgr = (GameplayManager)GameObject.Find("GameplayManager").GetComponent(typeof(GameplayManager));
    }

    public virtual void ButtonDown()
    {
        pauseMenu.SetActiveRecursively(false);

        Time.timeScale = 1.0f;
		
        gpMgr.SetIsPaused(false);
    }
}
