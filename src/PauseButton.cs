/*
 * Opens the pause menu. Start finds the GameplayManager by object name, and ButtonDown shows the
 * menu, marks gameplay paused and asks GUIMgr to recheck the GUI state.
 */
using UnityEngine;

[System.Serializable]
public class PauseButton : MonoBehaviour {
	
    public GameObject pauseMenu;

    public GameplayManager gpMgr;

    public virtual void Start()
    {
        gpMgr = (GameplayManager)GameObject.Find("GameplayManager").GetComponent(typeof(GameplayManager));
    }

    public virtual void ButtonDown()
    {
        pauseMenu.SetActiveRecursively(true);
		
        gpMgr.SetIsPaused(true);
		
        Debug.LogWarning("PAUSE CALL");
		
        GUIMgr.instance.CheckIsGUI();
    }

}
