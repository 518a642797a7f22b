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
}
