// Stand-in for the Google Mobile Ads service: ads load at once; showing and hiding are logged.
using System;
using UnityEngine;

namespace GoogleMobileAds
{
	public enum Gender { Male }
}

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string unitId;

		public event EventHandler<EventArgs> AdLoaded;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			unitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show() { Debug.Log("Banner " + unitId + " shown"); }
		public void Hide() { Debug.Log("Banner " + unitId + " hidden"); }
	}

	/// <summary>
	/// Show logs the ad and closes it at once.
	/// </summary>
	public class InterstitialAd
	{
		readonly string unitId;
		bool loaded;

		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId)
		{
			unitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Debug.Log("Interstitial " + unitId + " loaded");
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			Debug.Log("Interstitial " + unitId + " shown");
			loaded = false;
			// Closed as soon as it is shown, while the real SDK raises AdClosed only when the user
			// dismisses the ad.
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
