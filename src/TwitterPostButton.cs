/*
 * Coroutine that posts the jumper's bonus plus regular score to Twitter. If not logged in, it
 * first initialises the client and shows the login dialog, then checks the login every 0.1 seconds
 * until it succeeds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TwitterPostButton : MonoBehaviour
{

	public virtual void OnEnable ()
	{
	}
	
	public virtual IEnumerator ButtonUp ()
	{
		Jumper jumper = GameplayManager.instance.jumper;
		string message = "I have just scored " + (jumper.GetBonusScore() + jumper.GetScore()) + " points in Fat Jump. Can You beat that ?";		
		if(!TwitterAndroid.isLoggedIn())
		{
			TwitterAndroid.init (Config.twitterConsumerKey,Config.twitterConsumerSecret);
			TwitterAndroid.showLoginDialog ();
			while(!TwitterAndroid.isLoggedIn())
				yield return new WaitForSeconds(0.1f);
		}
		TwitterAndroid.postUpdate(message);
	}
	
	public virtual void Main ()
	{
	}
	
}
