// Stand-in for the Admofi ad plugin's C# side: no network and no ads. Asking for an interstitial
// slot makes it ready and, as the plugin does, messages the GameObject named AdmofiAndroidManager;
// showing a ready slot clears it. Only the members that AdmofiUIManager.cs calls.
using UnityEngine;

public enum AdmofiAdPlacement { ADM_BOTTOM_HORIZONTAL }

public static class AdmofiAndroid
{
	static bool[] ready = new bool[4];
	static bool bannerShown;
	static bool bannerHidden;

	static void Send(string message)
	{
		GameObject manager = GameObject.Find("AdmofiAndroidManager");
		if (manager) manager.SendMessage(message, "");
	}

	static void Request(int slot)
	{
		ready[slot] = true;
		Send("onAdmAdReadyInterstitial");
	}

	static void Show(int slot)
	{
		if (!ready[slot]) return;
		ready[slot] = false;
		Send("onAdmCompleted");
	}

	public static void requestInterstitalAd1(string id) { Request(0); }
	public static void requestInterstitalAd2(string id) { Request(1); }
	public static void requestInterstitalAd3(string id) { Request(2); }
	public static void requestInterstitalAd4(string id) { Request(3); }
	public static void showInterstitalAd1() { Show(0); }
	public static void showInterstitalAd2() { Show(1); }
	public static void showInterstitalAd3() { Show(2); }
	public static void showInterstitalAd4() { Show(3); }
	public static bool isReadyInterstitalAd1() { return ready[0]; }
	public static bool isReadyInterstitalAd2() { return ready[1]; }
	public static bool isReadyInterstitalAd3() { return ready[2]; }
	public static bool isReadyInterstitalAd4() { return ready[3]; }

	public static void createBanner(string id, AdmofiAdPlacement placement)
	{
		bannerShown = true;
		bannerHidden = false;
		Send("onAdmAdReadyBanner");
	}
	public static void hideBanner(bool hide) { bannerHidden = hide; }
	public static void destroyBanner() { bannerShown = false; }
}
