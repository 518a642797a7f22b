/*
 * Checks that records, stars and the ad-free flag written by PlayerData outlive an engine restart
 * on the same preferences file, and that saving without a network is skipped unless forced.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : SceneTest
{
	[Fact]
	public void RecordsStarsHitsAndAdFreeSurviveARestart()
	{
		Load(2);
		Round(true, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10);
		PlayerData.Instance.AdFreePurchased();
		// Running 2.5 seconds lets the round end before the restart.
		EngineHost.Run(2.5f);

		Scenes.Start(PrefsFile);
		Load(0);
		Assert.Equal(120, PlayerData.Instance.GetHighScore(2));
		Assert.Equal(3, PlayerData.Instance.GetStars(2));
		Assert.True(PlayerData.Instance.IsAdFree());
		PlayerData.Instance.RecordTargetHit(10);
		Assert.True(Logged("Achievement ACHIEVEMENT_ID_TARGET_BUSTER at 2.6"));
		Assert.True(Logged("Achievement ACHIEVEMENT_ID_EYE_OF_THE_BULL at 6.5%"));
	}

	[Fact]
	public void WithoutANetworkOnlyAForcedSaveWrites()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		PlayerData.Instance.SetHighScore(3, 70);
		// Without a network a plain Save writes nothing, so after the restart range 3 reads 0.
		PlayerData.Instance.Save();
		Scenes.Start(PrefsFile);
		Assert.Equal(0, PlayerData.Instance.GetHighScore(3));

		// Reachability is set again after the restart before the forced save.
		Application.internetReachability = NetworkReachability.NotReachable;
		PlayerData.Instance.SetHighScore(3, 70);
		PlayerData.Instance.Save(true);
		Scenes.Start(PrefsFile);
		Assert.Equal(70, PlayerData.Instance.GetHighScore(3));
	}
}
