/*
 * Checks the ad and purchase flow through whole scenes. Load and Find open scene 2 (the game, with
 * GameMenu) or scene 0 (with RemoveAds and RestorePurchases). EngineHost.Run advances time, and
 * Logged looks for the messages the ad and analytics code write. SoomlaStore.AnswerPaid decides
 * whether a purchase goes through.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class AdsTests : SceneTest
{
	/// <summary>
	/// Twelve scores of 10, one for each of the twelve arrows a round starts with, as GestureTests
	/// shows.
	/// </summary>
	static readonly int[] Tens = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };

	[Fact]
	public void BannerFollowsThePauseMenuAndAnInterstitialComesAtGameOver()
	{
		Load(2);
		GameMenu menu = Find<GameMenu>();
		menu.Pause();
		EngineHost.Run(0.5f);
		Assert.True(Logged("Banner YOUR_AD_UNIT_ID shown"));
		menu.Resume();
		Assert.True(Logged("Banner YOUR_AD_UNIT_ID hidden"));

		EngineHost.Log.Clear();
		Round(true, Tens);
		Assert.True(Logged("Interstitial YOUR_AD_UNIT_ID loaded"));
		// The interstitial is expected between 2.9 and 3.5 seconds after the round: it is not
		// logged after 2.9 s but is logged after another 0.6 s.
		EngineHost.Run(2.9f);
		Assert.False(Logged("Interstitial YOUR_AD_UNIT_ID shown"));
		EngineHost.Run(0.6f);
		Assert.True(Logged("Interstitial YOUR_AD_UNIT_ID shown"));
		Assert.Equal(80, menu.PauseButtons.GetComponent<SpringInterpolator>().TargetPos.y);
		Assert.True(Logged("Banner YOUR_AD_UNIT_ID shown"));
	}

	[Fact]
	public void AdFreePlayerGetsNoAdsAndThePauseMenuStillComes()
	{
		PlayerData.Instance.AdFreePurchased();
		Load(2);
		GameMenu menu = Find<GameMenu>();
		Assert.False(menu.AdPanel.activeSelf);

		Round(true, Tens);
		// Runs the same 3.5 s after the round as the first test, by which time an interstitial
		// would already have been shown there.
		EngineHost.Run(3.5f);
		Assert.False(Logged("Interstitial"));
		Assert.False(Logged("Banner YOUR_AD_UNIT_ID shown"));
		Assert.Equal(80, menu.PauseButtons.GetComponent<SpringInterpolator>().TargetPos.y);
	}

	[Fact]
	public void RemoveAdsChangesNothingUnpaidAndRemovesAdsForGoodWhenPaid()
	{
		Load(0);
		RemoveAds button = Find<RemoveAds>();
		button.PurchaseAdFree();
		Assert.False(PlayerData.Instance.IsAdFree());
		Assert.True(button.gameObject.activeSelf);
		Assert.True(button.AdPanel.activeSelf);

		// From here purchases succeed. The call just before left the ad-free state, the button and
		// the panel unchanged.
		SoomlaStore.AnswerPaid = true;
		button.PurchaseAdFree();
		Assert.True(PlayerData.Instance.IsAdFree());
		Assert.False(button.gameObject.activeSelf);
		Assert.False(button.AdPanel.activeSelf);
		Assert.True(Logged("Analytics: IAP / Purchase / RemoveAds / 1"));

		Load(2);
		Assert.False(Find<GameMenu>().AdPanel.activeSelf);
	}

	[Fact]
	public void RestoreButtonAppearsOnceTheStoreIsReadyAndGoesWhenRestoredOrBought()
	{
		Load(0);
		RestorePurchases restore = Find<RestorePurchases>();
		Assert.NotNull(restore);
		restore.TryRestorePurchases();
		Assert.False(restore.gameObject.activeSelf);
		Assert.True(SoomlaStore.TransactionsAlreadyRestored());

		Scenes.Start(PrefsFile);
		Load(0);
		restore = Find<RestorePurchases>();
		SoomlaStore.AnswerPaid = true;
		Find<RemoveAds>().PurchaseAdFree();
		Assert.False(restore.gameObject.activeSelf);
	}
}
