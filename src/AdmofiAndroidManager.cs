using System;
using UnityEngine;

/// <summary>
/// Receives messages from the Android ad plugin by method name and re-raises them as static C#
/// events. The string argument is ignored.
/// </summary>
public class AdmofiAndroidManager : MonoBehaviour
{
	/// <summary>
	/// These events are static, so they outlive scenes; subscribers stay referenced until they
	/// unsubscribe.
	/// </summary>
	public static event Action onAdmAdLoadedEvent;
	public static event Action onAdmAdReadyInterstitialEvent;
	public static event Action onAdmAdReadyBannerEvent;
	public static event Action onAdmErrorNoNetworkEvent;
	public static event Action onAdmExceptionEvent;
	public static event Action onAdmIllegalHttpStatusCodeEvent;
	public static event Action onAdmAdClickedEvent;
	public static event Action onAdmCompletedEvent;
	public static event Action onAdmNoAdEvent;

	void Awake()
	{
		// set the GO name so that we can communicate from Android
		gameObject.name = GetType().ToString();
		// Kept across scene loads so the native side can still reach this object by name.
		DontDestroyOnLoad(this);
	
	}
	
	public void onAdmAdLoaded( string empty )
	{
		
		Debug.Log("onAdmAdLoadedEvent");
		// fire the event if we have any subscribers
		if(onAdmAdLoadedEvent != null)
			onAdmAdLoadedEvent();
	}
	public void onAdmAdReadyBanner( string empty )
	{
		
		Debug.Log("onAdmAdReadyBannerEvent");
		// fire the event if we have any subscribers
		if(onAdmAdReadyBannerEvent != null)
			onAdmAdReadyBannerEvent();
	}
	/// <summary>
	/// Sets the shared ready flag before raising the event, so subscribers already see it as true.
	/// </summary>
	public void onAdmAdReadyInterstitial( string empty )
	{
		AdmofiUIManager.isInterstitialReady=true;
		Debug.Log("onAdmAdReadyInterstitialEvent"+empty);
		// fire the event if we have any subscribers
		if(onAdmAdReadyInterstitialEvent != null)
			onAdmAdReadyInterstitialEvent();
	}
	public void onAdmErrorNoNetwork( string empty )
	{
		
		Debug.Log("onAdmErrorNoNetworkEvent");
		// fire the event if we have any subscribers
		if(onAdmErrorNoNetworkEvent != null)
			onAdmErrorNoNetworkEvent();
	}
	public void onAdmException( string empty )
	{
		
		Debug.Log("onAdmException");
		// fire the event if we have any subscribers
		if(onAdmExceptionEvent != null)
			onAdmExceptionEvent();
	}
	public void onAdmIllegalHttpStatusCode( string empty )
	{
		
		Debug.Log("onAdmIllegalHttpStatusCodeEvent");
		// fire the event if we have any subscribers
		if(onAdmIllegalHttpStatusCodeEvent != null)
			onAdmIllegalHttpStatusCodeEvent();
	}
	public void onAdmAdClicked( string empty )
	{
		
		Debug.Log("onAdmAdClickedEvent");
		// fire the event if we have any subscribers
		if(onAdmAdClickedEvent != null)
			onAdmAdClickedEvent();
	}
	/// <summary>
	/// Completion clears the shared ready flag that AdmofiUIManager exposes.
	/// </summary>
	public void onAdmCompleted( string empty )
	{
		
		Debug.Log("onAdmCompletedEvent");
		AdmofiUIManager.isInterstitialReady=false;
		// fire the event if we have any subscribers
		if(onAdmCompletedEvent != null)
			onAdmCompletedEvent();
	}
	public void onAdmNoAd( string empty )
	{
		
		Debug.Log("onAdmNoAdEvent");
		// fire the event if we have any subscribers
		if(onAdmNoAdEvent != null)
			onAdmNoAdEvent();
	}

}
