/*
 * Drives interstitial and banner ads through AdmofiAndroid calls. On the first Awake of a run it
 * requests all four interstitial slots. ShowAdd shows the first slot that reports ready, then
 * requests a new ad for that same slot. Onstart is static, so a copy of this component created by
 * a later scene load skips the startup requests. isInterstitialReady is static state that
 * AdmofiAndroidManager sets on a ready callback and clears on a completed callback.
 */
using UnityEngine;

public class AdmofiUIManager : MonoBehaviour {
	
	public static bool Onstart = true;
	public static bool isInterstitialReady= false;
	
	/// <summary>
	/// This id is used only for the four startup requests. Every refill after a show uses
	/// _interstitialAdUnitId instead.
	/// </summary>
	private string startId = "YOUR_ADMOFI_INTERSTITIAL_ID";
	
	private string _interstitialAdUnitId = "YOUR_ADMOFI_INTERSTITIAL_ID";
	
	void Awake(){
		if (Onstart) {
			Debug.Log("AddMofiCreating");
			RequestFullScreenStart();
			Onstart = false;
		}
		
	}
	
	private void RequestFullScreenStart() {
		AdmofiAndroid.requestInterstitalAd1(startId);
		AdmofiAndroid.requestInterstitalAd2(startId);
		AdmofiAndroid.requestInterstitalAd3(startId);
		AdmofiAndroid.requestInterstitalAd4(startId);
	}
	
	private void RequestFullScreen() {
		Debug.Log("Add requeted");
		AdmofiAndroid.requestInterstitalAd1(_interstitialAdUnitId);
	}
	
	private void ShowFullScreen() {
		Debug.Log("Add showed");
		AdmofiAndroid.showInterstitalAd1();
	}
	
	private void RequestFullScreen2() {
		Debug.Log("Add requeted");
		AdmofiAndroid.requestInterstitalAd2(_interstitialAdUnitId);
	}
	
	private void ShowFullScreen2() {
		Debug.Log("Add showed");
		AdmofiAndroid.showInterstitalAd2();
	}
	
	private void RequestFullScreen3() {
		Debug.Log("Add requeted");
		AdmofiAndroid.requestInterstitalAd3(_interstitialAdUnitId);
	}
	
	private void ShowFullScreen3() {
		Debug.Log("Add showed");
		AdmofiAndroid.showInterstitalAd3();
	}
	
	private void RequestFullScreen4() {
		Debug.Log("Add requeted");
		AdmofiAndroid.requestInterstitalAd4(_interstitialAdUnitId);
	}
	
	private void ShowFullScreen4() {
		Debug.Log("Add showed");
		AdmofiAndroid.showInterstitalAd4();
	}
	
	private bool IsAd1Ready() {
		return AdmofiAndroid.isReadyInterstitalAd1();
	}
	private bool IsAd2Ready() {
		return AdmofiAndroid.isReadyInterstitalAd2();
	}
	private bool IsAd3Ready() {
		return AdmofiAndroid.isReadyInterstitalAd3();
	}
	private bool IsAd4Ready() {
		return AdmofiAndroid.isReadyInterstitalAd4();
	}
	
	/// <summary>
	/// Slots are checked in order from 1 to 4, so at most one ad shows per call. If no slot is
	/// ready, nothing is shown and nothing is requested.
	/// </summary>
	public void ShowAdd() {
		if (IsAd1Ready())
		{
			ShowFullScreen();
			// Requesting right after the show lets this slot become ready again for a later
			// ShowAdd call.
			RequestFullScreen();
		}
		else if (IsAd2Ready())
		{
			ShowFullScreen2();
			RequestFullScreen2();
		}
		else if (IsAd3Ready())
		{
			ShowFullScreen3();
			RequestFullScreen3();
		}
		else if (IsAd4Ready())
		{
			ShowFullScreen4();
			RequestFullScreen4();
		}
	}
	
	public void RequestBanner() {
		// The banner id is passed with the placement value ADM_BOTTOM_HORIZONTAL.
		AdmofiAndroid.createBanner("YOUR_ADMOFI_BANNER_ID", AdmofiAdPlacement.ADM_BOTTOM_HORIZONTAL);
	}
	
	public void DestroyBanner() {
		AdmofiAndroid.destroyBanner();
	}
	
	public void HideBanner() {
		AdmofiAndroid.hideBanner(true);
	}
	
}
