/*
 * Scene singleton around the AdunionIns ad wrapper: Awake registers the static instance and
 * initialises the wrapper, then each game-event method asks for a full-screen ad under its own
 * fixed placement name, and two methods show or close the banner. Other scripts call through the
 * static instance, so this object must have run Awake before they do.
 */
using UnityEngine;

public class AdUnionInstance : MonoBehaviour
{
    public static AdUnionInstance instance;

    public void Awake()
    {
        instance = this;
        AdunionIns.Instance.InitAdunionInsCs();
    }

    public void OnGameStart()
    {
        AdunionIns.Instance.ShowFullScreenAdCs("gamestart");
    }

    public void OnGamePause()
    {
        AdunionIns.Instance.ShowFullScreenAdCs("gamepause");
    }

    public void OnGameExit()
    {
        AdunionIns.Instance.ShowFullScreenAdCs("gameexit");
    }

    public void OnGameGift()
    {
        AdunionIns.Instance.ShowFullScreenAdCs("gamegift");
    }

    public void OnGameDefault()
    {
        AdunionIns.Instance.ShowFullScreenAdCs("gamedefault");
    }

    public void ShowBanner()
    {
        AdunionIns.Instance.ShowBannerAdCs(0);
    }

    public void HideBanner()
    {
        AdunionIns.Instance.CloseBannerAdCs();
    }
}
