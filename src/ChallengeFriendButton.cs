/*
 * When released, builds a challenge message from the jumper's score plus bonus score and passes it
 * to the friend-invite call.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeFriendButton : MonoBehaviour
{
	public virtual void ButtonUp () {
		Jumper jumper = GameplayManager.instance.jumper;
		string message = "I have just scored " + (jumper.GetBonusScore() + jumper.GetScore()) + " points in fat Jump. Can You beat that ?";
		
		FacebookiOSManager.InviteFriends(message);
    }
}
