/*
 * Walks the tutorial scene through its stages: the welcome popup, a first drawn shot, three hits,
 * the bow and strength explanations, and a final test of three shots that sets the stars. Play
 * draws, holds, drags and releases touches, while Hit and EngineHost.Collide deliver arrows
 * directly, so the tutorial's reactions can be checked without aiming. Each popup has to be closed
 * before the tutorial moves on. ReachFinalTest therefore closes them in the same order the first
 * test meets them.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : SceneTest
{
	[Fact]
	public void TutorialTeachesTheDrawAndEndsWithStarsAndTheLicence()
	{
		Load(1);
		TutorialGame tutorial = Find<TutorialGame>();
		TutorialInstructionsPopup popup = tutorial.Popup;
		Assert.StartsWith("Welcome", popup.instructionsText.text);
		Assert.True(popup.gameObject.activeSelf);
		popup.Close();
		EngineHost.Run(0.5f);
		Assert.StartsWith("To draw and raise the bow", tutorial.Toast.instructionsText.text);
		Assert.True(tutorial.Toast.instructionsText.enabled);

		Material line = tutorial.HelperLine.GetComponent<Renderer>().material;
		Play.DrawCircle(Play.Centre, Play.GoodRadius);
		// While a good circle is drawn, the helper line's red channel is below 0.5, and after
		// release it is 1.
		Assert.True(line.color.r < 0.5f);
		// Holding for a second brings the release prompt.
		Play.Hold(1);
		Assert.Equal("Now release the finger to shoot!", tutorial.Toast.instructionsText.text);
		Play.Release();
		Assert.Equal(1, line.color.r);
		EngineHost.Run(1.5f);
		Assert.StartsWith("Good job!", popup.instructionsText.text);
		Assert.True(popup.successImage.activeSelf);

		popup.Close();
		// Three centre shots, half a second apart, finish the aiming step.
		for (int i = 0; i < 3; i++) {
			EngineHost.Run(0.5f);
			Play.Shoot(Play.Centre);
		}
		EngineHost.Run(1);
		Assert.StartsWith("Well done!", popup.instructionsText.text);
		popup.Close();
		Assert.StartsWith("The bow rises", popup.instructionsText.text);
		popup.Close();
		// One frame after the bow explanation closes, the strength popup appears with circle-size
		// instructions. Closing it once switches to circle-quality instructions, and closing it
		// again moves on.
		EngineHost.Frame();
		Assert.True(tutorial.StrengthPopup.gameObject.activeSelf);
		Assert.True(tutorial.CircleSizeInstructions.activeSelf);
		tutorial.StrengthPopup.Close();
		EngineHost.Frame();
		Assert.True(tutorial.CircleQualityInstructions.activeSelf);
		Assert.False(tutorial.CircleSizeInstructions.activeSelf);
		tutorial.StrengthPopup.Close();
		Assert.StartsWith("That's it!", popup.instructionsText.text);
		popup.Close();
		for (int i = 0; i < 3; i++) {
			EngineHost.Run(0.5f);
			Play.Shoot(Play.Centre);
		}
		EngineHost.Run(1);
		// The final three centre shots finish the tutorial with three stars and the licence
		// achievement.
		Assert.True(Logged("Achievement unlocked: ACHIEVEMENT_ID_LICENSED_ARCHER"));
		Assert.True(Logged("Analytics: Game Events / Tutorial Finished / Tutorial / 1"));
		Assert.Equal(3, PlayerData.Instance.GetStars(1));
		Assert.True(Find<StarDisplay>().gameObject.activeSelf);

		// Restart goes back to the welcome popup.
		tutorial.Restart();
		Assert.StartsWith("Welcome", popup.instructionsText.text);
	}

	[Fact]
	public void GuidelineHiddenInTheSceneFadesInForTheFirstDraw()
	{
		System.Func<int, string> build = EngineHost.SceneBuilder;
		// The wrapped builder deactivates the helper line right after the scene is built, so the
		// test starts from a hidden line.
		EngineHost.SceneBuilder = level => {
			string name = build(level);
			Find<TutorialGame>().HelperLine.SetActive(false);
			return name;
		};
		Load(1);
		TutorialGame tutorial = Find<TutorialGame>();
		tutorial.Popup.Close();
		EngineHost.Run(1);
		Assert.True(tutorial.HelperLine.activeSelf);
		// A second after the popup closes, the line is active again at alpha 0.6, compared to
		// three decimal places.
		Assert.Equal(0.6f, tutorial.HelperLine.GetComponent<Renderer>().material.color.a, 3);
	}

	[Fact]
	public void EachFailedFirstShotGetsItsAdvice()
	{
		Load(1);
		TutorialInstructionsPopup popup = Find<TutorialGame>().Popup;
		// Each case gives the radius, the turns drawn, the hold time and the advice. Three
		// quarters of a turn is incomplete, and a full 100-radius circle gets the pace advice when
		// released at once or the sight advice when held 0.8 seconds.
		var cases = new (float radius, float turns, float hold, string advice)[] {
			(Play.GoodRadius, 0.75f, 0, "Draw a complete circle"), (100, 1.05f, 0, "There's no rush"), (100, 1.05f, 0.8f, "Try to get the sight over the target"),
		};
		foreach (var shot in cases) {
			// The first Close dismisses the welcome, and each later one dismisses the previous
			// failure.
			popup.Close();
			EngineHost.Run(0.2f);
			Play.DrawCircle(Play.Centre, shot.radius, 1, shot.turns);
			Play.Hold(shot.hold);
			Play.Release();
			EngineHost.Run(1);
			Assert.StartsWith(shot.advice, popup.instructionsText.text);
			Assert.True(popup.failImage.activeSelf);
		}
	}

	/// <summary>
	/// Resumed and restarted, from the start to the final test: one drawn shot, then three hits.
	/// </summary>
	static TutorialGame ReachFinalTest()
	{
		TutorialGame tutorial = Find<TutorialGame>();
		Find<GameMenu>().Resume();
		tutorial.Restart();
		tutorial.Popup.Close();
		EngineHost.Run(0.2f);
		Play.Shoot(Play.Centre);
		EngineHost.Run(1);
		tutorial.Popup.Close();
		// Three direct centre hits finish the aiming step.
		Hit(0);
		Hit(0);
		Hit(0);
		// These closes follow Well done, the bow explanation, the strength popup twice and That's
		// it.
		tutorial.Popup.Close();
		tutorial.Popup.Close();
		tutorial.StrengthPopup.Close();
		tutorial.StrengthPopup.Close();
		tutorial.Popup.Close();
		return tutorial;
	}

	[Fact]
	public void TipsComeWithTheirMistakesAndStarsFollowTheFinalTest()
	{
		Load(1);
		TutorialGame tutorial = Find<TutorialGame>();
		tutorial.Popup.Close();
		EngineHost.Run(0.2f);
		Play.Shoot(Play.Centre);
		EngineHost.Run(1);
		tutorial.Popup.Close();
		EngineHost.Run(0.2f);
		// A 200-radius circle held for half a second brings the larger-circle tip; the drag then
		// moves the touch before release.
		Play.DrawCircle(Play.Centre, 200);
		Play.Hold(0.5f);
		Assert.Equal("Try drawing a larger circle to gain more power.", tutorial.Toast.instructionsText.text);
		Play.Drag(new Vector2(540, 100));
		Play.Release();
		// A squash of 0.4 flattens the circle and brings the roundness tip.
		Play.DrawCircle(Play.Centre, Play.GoodRadius, 0.4f);
		Assert.StartsWith("Try to keep the circle gesture round", tutorial.Toast.instructionsText.text);
		Play.Drag(new Vector2(540, 100));
		Play.Release();
		// An arrow landing on the ground brings the aiming tip.
		EngineHost.Collide(Scenes.Ground, new GameObject("Arrow", typeof(Rigidbody)));
		Assert.StartsWith("You can aim the bow", tutorial.Toast.instructionsText.text);

		// Each case gives three scores, whether a ground miss comes first, and the stars. 20
		// points give 3, the same with a miss give 2, 16 give 2, and 15 give 1.
		var cases = new (int[] scores, bool miss, int stars)[] {
			(new[] { 7, 7, 6 }, false, 3), (new[] { 7, 7, 6 }, true, 2), (new[] { 6, 5, 5 }, false, 2), (new[] { 5, 5, 5 }, false, 1),
		};
		foreach (var test in cases) {
			ReachFinalTest();
			if (test.miss)
				EngineHost.Collide(Scenes.Ground, new GameObject("Arrow", typeof(Rigidbody)));
			foreach (int score in test.scores)
				Hit(10.5f - score);
			EngineHost.Run(0.6f);
			Assert.Equal(test.stars, PlayerData.Instance.GetStars(1));
		}
	}
}
