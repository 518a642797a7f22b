/*
 * Drives the draw gesture with the Play helpers in scene 2 or 5. It checks the order of the static
 * DrawGestureRecognizer events, the arrows Bow fires and their velocity, the wind from
 * Game.OnWindChanged, and the target rotation of the bow's raise SpringInterpolator. A gesture is
 * a draw, then a hold that completes it, an optional drag, and a release that shoots.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GestureTests : SceneTest
{
	[Fact]
	public void RoundCircleRaisesDrawsAndShoots()
	{
		Load(2);
		var events = new List<string>();
		float raise = 0;
		Vector2 aim = Vector2.zero;
		float strength = 0, quality = 0;
		bool smooth = false;
		DrawGestureRecognizer.DrawBeganHandler began = () => events.Add("began");
		DrawGestureRecognizer.DrawProgressHandler progressed = (d, a, r, p) => raise = r;
		DrawGestureRecognizer.DrawPhaseCompletedHandler completed = s => events.Add("completed");
		DrawGestureRecognizer.ShootGestureHandler shot = (a, s, q, w) => { events.Add("shot"); aim = a; strength = s; quality = q; smooth = w; };
		DrawGestureRecognizer.DrawFailedHandler failed = () => events.Add("failed");
		// The events are static, so each handler is kept in a local and removed in finally.
		// Otherwise it would stay subscribed during later tests.
		DrawGestureRecognizer.DrawBegan += began;
		DrawGestureRecognizer.DrawProgressed += progressed;
		DrawGestureRecognizer.DrawCompleted += completed;
		DrawGestureRecognizer.ShootGestureRecognized += shot;
		DrawGestureRecognizer.DrawFailed += failed;
		try {
			Play.DrawCircle(Play.Centre, Play.GoodRadius);
			Assert.Equal(1f, raise);
			Assert.Equal(new[] { "began" }, events);
			Play.Hold(0.5f);
			Assert.Equal(new[] { "began", "completed" }, events);
			Play.Release();
			Assert.Equal(new[] { "began", "completed", "shot" }, events);
			Assert.True(Vector2.Distance(Play.Centre, aim) < 1);
			// Strength is the circle's diameter over 1080, the stub's screen width: a radius r
			// gives 2r/1080, checked to three decimals.
			Assert.Equal(2 * Play.GoodRadius / 1080, strength, 3);
			Assert.Equal(1f, quality);
			Assert.True(smooth);

			Play.DrawCircle(Play.Centre, 20);
			Play.Release();
			Assert.Equal("failed", events[events.Count - 1]);
		}
		finally {
			DrawGestureRecognizer.DrawBegan -= began;
			DrawGestureRecognizer.DrawProgressed -= progressed;
			DrawGestureRecognizer.DrawCompleted -= completed;
			DrawGestureRecognizer.ShootGestureRecognized -= shot;
			DrawGestureRecognizer.DrawFailed -= failed;
		}
	}

	[Fact]
	public void DrawnCircleShootsAnArrowWithItsForceTheRoundsWindAndItsAim()
	{
		float wind = 0;
		Game.WindChangedHandler windChanged = w => wind = w;
		Game.OnWindChanged += windChanged;
		try {
			Load(5);
			EngineHost.Run(2);
			Bow bow = Find<Bow>();
			Play.Shoot(Play.Centre);
			Rigidbody body = ((GameObject)Assert.Single(bow.arrows)).GetComponent<Rigidbody>();
			// The arrow's forward speed is that strength times bow.speed times 0.02.
			Assert.Equal(2 * Play.GoodRadius / 1080 * bow.speed * 0.02f, body.velocity.z, 1);
			Assert.Equal(11, Find<Game>().arrowsLeft);
			float across = body.velocity.x;
			EngineHost.Frame();
			Assert.NotEqual(0, wind);
			// One frame later the sideways velocity has changed by wind × 0.07 × 0.02, so the
			// reported wind acts on the arrow from its first frame.
			Assert.Equal(wind * 0.07f * 0.02f, body.velocity.x - across, 4);

			EngineHost.Run(1);
			Play.DrawCircle(Play.Centre, Play.GoodRadius);
			Play.Hold(0.4f);
			// Dragging 400 pixels to the right before release aims the second arrow right, giving
			// an x velocity above 0.3.
			Play.Drag((Vector2)Input.mousePosition + new Vector2(400, 0));
			Play.Hold(0.3f);
			Play.Release();
			Assert.True(((GameObject)bow.arrows[1]).GetComponent<Rigidbody>().velocity.x > 0.3f);
		}
		finally {
			Game.OnWindChanged -= windChanged;
		}
	}

	[Fact]
	public void ScribbleUnfinishedCircleAndDragToTheBottomShootNothing()
	{
		Load(2);
		EngineHost.Run(2);
		Bow bow = Find<Bow>();
		SpringInterpolator raise = bow.bowFrontVerticalRotation.GetComponent<SpringInterpolator>();
		Play.DrawCircle(Play.Centre, 20);
		Play.Release();
		// An unfinished circle raises the bow, but releasing it only lowers the bow again without
		// shooting.
		Play.DrawCircle(Play.Centre, Play.GoodRadius, 1, 0.75f);
		Assert.NotEqual(Vector3.zero, raise.TargetRot);
		Play.Release();
		Assert.Equal(Vector3.zero, raise.TargetRot);

		Play.DrawCircle(Play.Centre, Play.GoodRadius);
		Play.Hold(0.5f);
		// Dragging down to y = 100 cancels the shot: the bow is lowered, no arrow is fired, and
		// all 12 arrows remain.
		Play.Drag(new Vector2(540, 100));
		Assert.Equal(Vector3.zero, raise.TargetRot);
		Play.Release();
		Assert.Empty(bow.arrows);
		Assert.Equal(12, Find<Game>().arrowsLeft);

		// A target below zero degrees is reached the short way, with no spin round the circle.
		raise.TargetRot = new Vector3(0, 0, -10);
		EngineHost.Run(2);
		// The target of -10 reads back as 350 because eulerAngles wraps angles into the range 0 to
		// 360.
		Assert.Equal(350, raise.transform.localEulerAngles.z, 1);
	}
}
