using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class InterstitialManager : MonoBehaviour 
{
	public delegate void InterstitialClosedOrNotShownHandler();
	public static event InterstitialClosedOrNotShownHandler OnInterstitialClosedOrNotShown;

	InterstitialAd interstitial = null;

	/// <summary>
	/// Ad-free players never get an interstitial.
	/// </summary>
	public bool IsTimeToShowAd()
	{
		return !Singleton<PlayerData>.Instance.IsAdFree();
	}

	public void RequestInterstitial()
	{
		string adUnitID = "YOUR_AD_UNIT_ID";

		interstitial = new InterstitialAd(adUnitID);
		interstitial.AdClosed += HandleAdClosed;
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	/// <summary>
	/// With no ad loaded, the event comes at once; otherwise when the ad closes.
	/// </summary>
	public void ShowInterstitial()
	{
		if(interstitial != null && interstitial.IsLoaded()) {
			interstitial.Show();
		}
		else {
			HandleAdClosed(this, EventArgs.Empty);
		}
	}

	private void HandleAdClosed(object sender, EventArgs e)
	{
		interstitial = null;
		if(OnInterstitialClosedOrNotShown != null) {
			OnInterstitialClosedOrNotShown();
		}
	}
}
