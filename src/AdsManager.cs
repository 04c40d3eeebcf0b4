 /*
  * Shows interstitial ads from Unity Ads, AdColony and AdMob through one instance that Awake
  * stores in a static field. Start configures AdColony and loads a first AdMob ad. Each
  * ShowInterstitialAd call shows one ready network, records which one in lastShow, then reloads
  * the AdColony and AdMob ads ten seconds later.
  */
 using System.Collections;
 using System.Collections.Generic;
 using UnityEngine;
 using GoogleMobileAds.Api;
 using UnityEngine.Advertisements;
 using UnityEngine.UI;
 
 public class AdsManager : MonoBehaviour {
 	public static AdsManager instance;
 	/// <summary>
 	/// Name of the network shown last, so Unity Ads or AdColony is skipped if it showed last time
 	/// and the networks alternate when several are ready.
 	/// </summary>
 	private string lastShow;
 
 	#region adMob
 	private string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
 	#endregion
 
 	#region adcolony 
 	private string adColony_AppID = "YOUR_ADCOLONY_APP_ID";
 	private string adColony_ZoneID = "YOUR_ADCOLONY_ZONE_ID";
 	private AdColony.InterstitialAd _ad;
 	#endregion
 
 	private InterstitialAd interstitial;
 
 	void Awake () {
 		instance = this;
 	}
 	// Use this for initialization
 	void Start () {
 		//Start Initializing ads
 		InitializeAds ();
 	}
 
 	#region loading
 	void InitializeAds () {
 		AdColony.Ads.Configure(adColony_AppID, null, new string[] {adColony_ZoneID });	
 
 		//Setup the onRequestInterstitial captures
 		AdColony.Ads.OnRequestInterstitial += OnRequestInterstitial;
 
 		//prepare ad
 		interstitial = new InterstitialAd(adUnitId); 
 		AdRequest request = new AdRequest.Builder().Build();
 		interstitial.LoadAd(request);
 	}
 
 	/// <summary>
 	/// The ad kept here is what ShowInterstitialAd checks for null; it stays set until the next
 	/// callback replaces it.
 	/// </summary>
 	void OnRequestInterstitial (AdColony.InterstitialAd ad) {
 		_ad = ad;
 	}
 
 	void OnDestroy () {
 		AdColony.Ads.OnRequestInterstitial -= OnRequestInterstitial;
 	}
 
 	void LoadAds () {
 		AdColony.Ads.RequestInterstitialAd(adColony_ZoneID);
 
 		//load new admob  
 		interstitial.Destroy();
 		// The old AdMob interstitial is destroyed before the field is replaced and a new ad is
 		// requested.
 		interstitial = new InterstitialAd(adUnitId); 
 		AdRequest request = new AdRequest.Builder().Build();
 		interstitial.LoadAd(request);
 	}
 	IEnumerator ReloadAds () {
 		yield return new WaitForSeconds(10f);
 		LoadAds ();
 	}
 	#endregion
 
 	public void ShowInterstitialAd () {
 		//Show ad
 		if (Advertisement.IsReady () && lastShow != "UnityAds") {
 			lastShow = "UnityAds";
 			Advertisement.Show();
 		}
 		else if (_ad != null && lastShow != "AdColony") {
 			lastShow = "AdColony";
 			AdColony.Ads.ShowAd(_ad);	
 		}
 		else if (interstitial.IsLoaded ()) {
 			lastShow = "AdMob";
 			interstitial.Show(); 
 		}
 
 		//reload
 		StartCoroutine ("ReloadAds");
 	}
 }
