/*
 * Shows a bottom smart banner unless the player is ad-free. The BannerView is static, so the first
 * BannerManager that wakes requests it and later instances reuse it. ShowBanner and HideBanner do
 * nothing while no view exists, and ShowBanner checks ad-free status again before showing.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class BannerManager : MonoBehaviour 
{
	public Canvas canvas;

	static BannerView bannerView = null;

	void Awake() 
	{

		if(Singleton<PlayerData>.Instance.IsAdFree())
		{
			// Ad-free players get this object disabled before any banner request is made.
			gameObject.SetActive (false);
			return;
		}

		if(bannerView == null) {
			RequestBanner ();
		}

	}

	public void ShowBanner() 
	{

		if(Singleton<PlayerData>.Instance.IsAdFree())
			return;

		if(bannerView != null) {
			bannerView.Show ();
		}
	}

	public void HideBanner() 
	{
		if(bannerView != null) {
			bannerView.Hide ();
		}

	}

	private void RequestBanner()
	{
		string adUnitID = "YOUR_AD_UNIT_ID";

		
		AdSize adSize = AdSize.SmartBanner;
		
		bannerView = new BannerView(adUnitID, adSize, AdPosition.Bottom);
		
		bannerView.AdLoaded += HandleAdLoaded;
		
		
		AdRequest request = new AdRequest.Builder()
			.SetGender(Gender.Male) 
				.SetBirthday(new DateTime(1985, 1, 1))          
				.Build();
		bannerView.LoadAd(request);
	}

	
	private void HandleAdLoaded(object sender, EventArgs e) 
	{
	}


}
