/*
 * Plays shots in scene 2 with the Play helpers and checks which Feedback text appears, how long it
 * stays, and the alpha of the FailVisualization flash image.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeedbackTests : SceneTest
{
	[Fact]
	public void PraiseForASmoothGoodShotFadesAfterTwoSeconds()
	{
		Load(2);
		EngineHost.Run(2);
		Feedback feedback = Find<Feedback>();
		Image flash = Find<FailVisualization>().GetComponent<Image>();
		Play.Shoot(Play.Centre);
		Assert.True(feedback.PositiveFeedbackText.enabled);
		Assert.False(feedback.FeedbackText.enabled);
		EngineHost.Run(1.9f);
		// At 1.9 s the praise is still fully opaque and a good shot leaves the flash clear. By 4.1
		// s the praise is gone.
		Assert.Equal(1, feedback.PositiveFeedbackText.color.a);
		Assert.Equal(0, flash.color.a);
		EngineHost.Run(2.2f);
		Assert.False(feedback.PositiveFeedbackText.enabled);
	}

	[Fact]
	public void WarningsFollowTheCirclesSizeAndShapeAndTheFlashItsQuality()
	{
		Load(2);
		EngineHost.Run(2);
		Feedback feedback = Find<Feedback>();
		Image flash = Find<FailVisualization>().GetComponent<Image>();
		var cases = new (float radius, float squash, string message)[] {
			(446, 1, "Too Much Power!"), (445, 1, "Draw Not Round!"), (377, 1, "Not Enough Power!"), (Play.GoodRadius, 0.6f, "Draw Not Round!"),
		};
		foreach (var shot in cases) {
			Play.Shoot(Play.Centre, shot.radius, shot.squash);
			Assert.Equal(shot.message, feedback.FeedbackText.text);
			Assert.True(feedback.FeedbackText.enabled);
			Assert.False(feedback.PositiveFeedbackText.enabled);
		}
		EngineHost.Run(0.1f);
		Assert.True(flash.color.a > 0.2f);

		// A radius of 379 earns praise, while 377 was too weak and 446 too strong. So the power
		// limits lie between 377 and 379 and between 445 and 446.
		Play.Shoot(Play.Centre, 379);
		Assert.True(feedback.PositiveFeedbackText.enabled);
	}
}
