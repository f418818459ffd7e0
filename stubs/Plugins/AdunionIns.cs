// Stand-in for the AdunionIns ad plug-in: no ads are fetched; each call prints what the player would see.
using System;

public class AdunionIns
{
	static AdunionIns instance;
	public static AdunionIns Instance { get { return instance ?? (instance = new AdunionIns()); } }
	public bool bannerShown;

	public void InitAdunionInsCs() { Console.WriteLine("[ad] ads initialised"); }
	public void ShowBannerAdCs(int position) { bannerShown = true; Console.WriteLine("[ad] banner shown"); }
	public void CloseBannerAdCs() { if (bannerShown) Console.WriteLine("[ad] banner hidden"); bannerShown = false; }
	public void ShowFullScreenAdCs(string slot) { Console.WriteLine("[ad] full-screen ad: " + slot); }
}
