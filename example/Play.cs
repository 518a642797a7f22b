// The host's part: the player's finger (the mouse) and keys, one frame at a time.
using System;
using UnityEngine;

public static class Play
{
	public static readonly Vector2 Centre = new Vector2(540, 960);

	/// <summary>
	/// A circle this wide on a 1080-pixel screen draws with strength 0.76, in the praised range.
	/// </summary>
	public const float GoodRadius = 410;

	/// <summary>
	/// Presses at the circle's right edge and draws it counter-clockwise, one point a frame, a
	/// little past a full turn. Squash below 1 flattens it into an ellipse.
	/// </summary>
	public static void DrawCircle(Vector2 centre, float radius, float squash = 1, float turns = 1.05f)
	{
		for (int i = 0; i <= 48 * turns; i++) {
			float angle = 2 * MathF.PI * i / 48;
			EngineHost.Mouse(centre + new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius * squash), true);
			EngineHost.Frame();
		}
	}

	/// <summary>
	/// The mouse stays where it is and held, as the engine keeps it between frames.
	/// </summary>
	public static void Hold(float seconds)
	{
		EngineHost.Run(seconds);
	}

	public static void Drag(Vector2 to, int steps = 10)
	{
		Vector2 from = Input.mousePosition;
		for (int i = 1; i <= steps; i++) {
			EngineHost.Mouse(from + (to - from) * ((float)i / steps), true);
			EngineHost.Frame();
		}
	}

	public static void Release()
	{
		EngineHost.Mouse(Input.mousePosition, false);
		EngineHost.Frame();
	}

	/// <summary>
	/// Draws, holds still until the draw ends and the bow settles, and releases before the aim shakes.
	/// </summary>
	public static void Shoot(Vector2 centre, float radius = GoodRadius, float squash = 1)
	{
		DrawCircle(centre, radius, squash);
		Hold(1);
		Release();
	}

	public static void Escape()
	{
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
	}
}
