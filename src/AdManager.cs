using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ChartboostSDK;

public class AdManager : MonoBehaviour {

	private static AdManager sharedInstance = null;
	bool canDisplayVideoAd;
	AndroidJavaObject appTracker;
	private static HZIncentivizedAd.AdDisplayListener fb;

	void Awake(){
		if (sharedInstance == null) {
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
		StartCoroutine(StartHeyzap()); 
	}
	
	// Use this for initialization
	void Start () {
		canDisplayVideoAd = false;
		#region Chartboost Delegates
		// Listen to all impression-related events
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		#endregion
		StartCoroutine(ShowCB()); 
	}
	
	void OnDestroy() {
		// Remove event handlers
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}

	
	IEnumerator StartHeyzap(){
		yield return new WaitForSeconds(0.2f);
		//cache Chartboost more apps
		Chartboost.cacheMoreApps(CBLocation.Default);
		
		if (!Controller.SharedController().isProVersion){
			Debug.Log("start heyzap");
			#if UNITY_ANDROID
			HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID",HeyzapAds.FLAG_NO_OPTIONS);
			#else
			HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID",HeyzapAds.FLAG_NO_OPTIONS);
			#endif
			HZInterstitialAd.fetch("default");


			Chartboost.cacheRewardedVideo(CBLocation.Default);

			//heyzaps video
			SetupForHeyzapRewardedVideo();

		}
	}
	
	void SetupForHeyzapRewardedVideo(){
		HZIncentivizedAd.fetch("default");
		HZIncentivizedAd.AdDisplayListener fb = delegate(string adState, string adTag) {
			if(adState.Equals("show")){
			}
			if(adState.Equals("hide")){
			}
			if(adState.Equals("click")){
			}
			if(adState.Equals("failed")){
			}
			if (adState.Equals("available")) {
				Debug.Log("heyzap fetched");
			}
			if (adState.Equals("fetched_failed")) {
				Debug.Log("heyzap fetch failed");
			}
			if (adState.Equals("incentivized_result_complete")) {
				Controller.SharedController().SetCustomEnergy(Controller.SharedController().GetEnergyCount() + 1);
				HZIncentivizedAd.fetch("default");
			}
			if (adState.Equals("incentivized_result_incomplete")) {
			}
		};
		HZIncentivizedAd.setDisplayListener(fb);
	}

	IEnumerator ShowCB(){
		yield return new WaitForSeconds(0.5f);
		ShowChartboost();
	}

	public static AdManager SharedController(){
		return sharedInstance;
	}

	public void ShowChartboost(){
		if (Controller.SharedController().isProVersion || Controller.SharedController().IsUnlimitedTimePurchased()|| Controller.SharedController().IsUnlimitedDynamitePurchased()){
			return;
		}
		 if (Application.platform == RuntimePlatform.Android) {
			Debug.Log("Show Chartboost");
			Chartboost.showInterstitial(CBLocation.Default);
			Chartboost.cacheInterstitial(CBLocation.Default);

		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			HZInterstitialAd.show("default");
			HZInterstitialAd.fetch("default");
		}
	}

	public void ShowChartboostVideo(){
		if (Controller.SharedController().isProVersion){
			return;
		}
		 if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (HZIncentivizedAd.isAvailable("default")){
				HZIncentivizedAd.show("default");

			}else{
				Controller.SharedController().CreateWindow(Window.WindowType.kNoAd,3);
			}

		} else if (Application.platform == RuntimePlatform.Android) {
			Debug.Log("canDisplayVideo= " + canDisplayVideoAd);
			if(canDisplayVideoAd){
				canDisplayVideoAd = false;
				Chartboost.showRewardedVideo(CBLocation.Default);
			}else{
				Controller.SharedController().CreateWindow(Window.WindowType.kNoAd,3);
			}
		}
	}

	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		print(string.Format("failed to load video ad for location= {0} having error= {1}",  location, error));
	}

	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		print(string.Format("failed to load Interstitial ad for location= {0} having error= {1}",  location, error));
	}
	
	void didCacheInterstitial(CBLocation location) {
		print("didCacheInterstitial: " + location);
	}
	
	void didCacheRewardedVideo(CBLocation location) {
		Debug.Log("didCacheRewardedVideo: " + location);
		canDisplayVideoAd = true;
	}
	
	
	void didCompleteRewardedVideo(CBLocation location, int reward) {
		Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}",  reward, location));
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		Controller.SharedController().SetCustomEnergy(Controller.SharedController().GetEnergyCount() + 1);
	}

	public void ShowChartboostMoreApps(){
		Debug.Log("show more apps");
		Chartboost.showMoreApps(CBLocation.Default);
	}

}
