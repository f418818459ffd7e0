/*
 * Leaves gameplay for level selection after a half-second fade. ButtonDown returns an IEnumerator,
 * so it only runs when started as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PauseMenuExitButton : MonoBehaviour {
	
    public GameObject pauseMenu;

    public GameplayManager gpMgr;

    public virtual void Start()
    {
        gpMgr = (GameplayManager)GameObject.Find("GameplayManager").GetComponent(typeof(GameplayManager));
    }

    public virtual IEnumerator ButtonDown()
    {
        FadeInOut.instance.FadeIn(0.5f);

        // WaitForSeconds runs on scaled time, so time must flow again for the wait to finish.
        Time.timeScale = 1.0f;
        
        yield return new WaitForSeconds(0.5f);        

        AdUnionInstance.instance.OnGameExit();

        Config.LoadLevel("LevelSelection");
    }

}
