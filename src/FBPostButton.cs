/*
 * When released, sends a score message, the app link, a caption and an icon URL built from the
 * configured script server to the publish dialog.
 */
using UnityEngine;

[System.Serializable]
public class FBPostButton : MonoBehaviour
{
	public virtual void ButtonUp() {
		Jumper jumper = GameplayManager.instance.jumper;
		string message = "I have just scored " + (jumper.GetBonusScore() + jumper.GetScore()) + " points in Fat Jump. Can You beat that ?";
		string icon = Config.fbNonSecureScriptsServerUrl + "fj_icon.png";
		string appUrl = Config.fbAppUrl;
		
		FacebookiOSManager.ShowPublishStreamDialog(message, appUrl, "Play Fat Jump on Facebook", icon);
    }
}
