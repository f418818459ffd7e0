/*
 * Hides the ad banner when the restart button is released, then restarts the game through the
 * gameplay manager.
 */
using UnityEngine;

[System.Serializable]
public class RestartButton : MonoBehaviour {
    public RestartButton() {
    }
    
    public virtual void ButtonUp() {
        AdUnionInstance.instance.HideBanner();
        GameplayManager.instance.RestartGame();
    }
    
    public virtual void Main() {
    }
}
