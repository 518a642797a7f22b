/*
 * Plays full twelve-arrow rounds and checks what the round end produces: displays, stars, the
 * stored record, leaderboard, achievement and analytics log lines, and the preferences file. Round
 * reports each shot to Game and delivers its arrow at a ring offset, and Spread builds score lists
 * with a chosen sum. Together they let star thresholds and achievement rules be tested with exact
 * totals.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : SceneTest
{
	[Fact]
	public void TwelveArrowsMakeARoundThatEndsWithStarsRecordAndServices()
	{
		Load(5);
		EngineHost.Run(2);
		Game game = Find<Game>();
		ScoreDisplay display = Find<ScoreDisplay>();
		WindMeter meter = Find<WindMeter>();
		var winds = new System.Collections.Generic.HashSet<string>();
		// Each centre shot takes one arrow and adds 10, so after shot i the display reads 12 - i
		// left and 10 * i total.
		for (int i = 1; i <= 12; i++) {
			Play.Shoot(Play.Centre);
			EngineHost.Run(0.5f);
			Assert.Equal((12 - i).ToString(), display.arrowsLeftText.text);
			Assert.Equal((10 * i).ToString(), display.totalScoreText.text);
			winds.Add(meter.windText.text);
		}
		// The wind text must change at least once across the twelve shots.
		Assert.True(winds.Count > 1);
		// Three seconds let the round end and its summary appear.
		EngineHost.Run(3);

		Assert.Equal(Enumerable.Repeat("10", 12), Object.FindObjectsOfType<ScoreHitCell>().Select(c => c.scoreText.text));
		StarDisplay stars = Find<StarDisplay>();
		Assert.Equal(stars.Star, stars.star3Image.GetComponent<Image>().sprite);
		Assert.True(Find<HighScoreDisplay>().throphyIcon.GetComponent<Image>().enabled);
		Assert.Equal(3, PlayerData.Instance.GetStars(5));
		Assert.Equal(120, PlayerData.Instance.GetHighScore(5));
		Assert.Equal(Scenes.Target.transform.position.z - 13, Find<GameCamera>().GetComponent<SpringInterpolator>().TargetPos.z);
		Assert.True(Logged("Leaderboard LEADERBOARD_ID_OUTDOOR_15M: 120"));
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_PERFECT_GAME"));
		Assert.True(Logged("Analytics: Game Events / Game Finished / Outdoor 15m / 120"));
		// The preferences file stores the record as a key and value separated by a tab.
		Assert.Contains("Highscore_5__v2__\t120", File.ReadAllLines(PrefsFile));
	}

	static int[] Spread(int total)
	{
		// Fills arrows with 10 until the total runs out: Spread(79) gives seven 10s, a 9 and four
		// 0s.
		return Enumerable.Range(0, 12).Select(i => System.Math.Clamp(total - 10 * i, 0, 10)).ToArray();
	}

	[Fact]
	public void StarsFollowTheThresholdsAndOnlyAHigherTotalIsARecord()
	{
		Load(2);
		int stars = -1;
		bool record = false;
		Game.FinalScoreHandler final = (total, s, isHighScore) => { stars = s; record = isHighScore; };
		Game.OnFinalScoreReceived += final;
		try {
			// Each pair is a total and its star count at the edges of the thresholds: 49 gives
			// none, 50 to 79 one, 80 to 99 two, and 100 three. Every total beats the one before,
			// so every round is a record.
			foreach (var (total, expected) in new[] { (49, 0), (50, 1), (79, 1), (80, 2), (99, 2), (100, 3) }) {
				Find<Game>().reset();
				Round(true, Spread(total));
				Assert.Equal(expected, stars);
				Assert.True(record);
			}
			// 60 is below the stored 100, so it is not a record and the stored value stays 100.
			Find<Game>().reset();
			Round(true, Spread(60));
			Assert.False(record);
			Assert.Equal(100, PlayerData.Instance.GetHighScore(2));
		}
		finally {
			// The handler is removed in finally because the event is static and would otherwise
			// outlive the test.
			Game.OnFinalScoreReceived -= final;
		}
	}

	[Fact]
	public void AchievementsUnlockByTheirRules()
	{
		Load(9);
		// Smooth scores of 1 to 10, a miss and a 10 total 65. They unlock bull's eye, sniper,
		// smooth bull's eye and full straight, but not perfect game or smooth operator, and they
		// log progress on two incremental achievements.
		Round(true, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 0, 10);
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_BULLS_EYE"));
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_SNIPER"));
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_SMOOTH_BULLS_EYE"));
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_FULL_STRAIGHT"));
		// Logged matches substrings, so these negative checks also rule out progress lines.
		Assert.False(Logged("ACHIEVEMENT_ID_PERFECT_GAME") || Logged("ACHIEVEMENT_ID_SMOOTH_OPERATOR"));
		Assert.True(Logged("Achievement ACHIEVEMENT_ID_TARGET_BUSTER at 2.2"));
		Assert.True(Logged("Achievement ACHIEVEMENT_ID_EYE_OF_THE_BULL at 1%"));

		Load(2);
		EngineHost.Log.Clear();
		// A single unsmooth 10 gives bull's eye but neither smooth bull's eye nor sniper. Eleven
		// smooth 10s then complete a perfect 120, while the unsmooth first arrow keeps smooth
		// operator locked.
		Round(false, 10);
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_BULLS_EYE"));
		Assert.False(Logged("ACHIEVEMENT_ID_SMOOTH_BULLS_EYE") || Logged("ACHIEVEMENT_ID_SNIPER"));
		Round(true, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10);
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_PERFECT_GAME"));
		Assert.False(Logged("ACHIEVEMENT_ID_SMOOTH_OPERATOR") || Logged("ACHIEVEMENT_ID_FULL_STRAIGHT"));

		Find<Game>().reset();
		EngineHost.Log.Clear();
		// Twelve smooth 9s unlock smooth operator but neither perfect game nor bull's eye.
		Round(true, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9);
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_SMOOTH_OPERATOR"));
		Assert.False(Logged("ACHIEVEMENT_ID_PERFECT_GAME") || Logged("ACHIEVEMENT_ID_BULLS_EYE"));
	}
}
