// Stand-in for the Unity community's Interpolate helper script: the two easing curves the scripts use.
using System;

public static class Interpolate
{
	public enum EaseType { EaseInQuart, EaseOutCirc }

	public delegate float Function(float start, float distance, float elapsedTime, float duration);

	/// <summary>
	/// Elapsed time past the duration counts as the duration.
	/// </summary>
	public static Function Ease(EaseType type)
	{
		if (type == EaseType.EaseInQuart)
			return (start, distance, elapsed, duration) => distance * MathF.Pow(Math.Min(elapsed, duration) / duration, 4) + start;
		return (start, distance, elapsed, duration) => distance * MathF.Sqrt(1 - MathF.Pow(Math.Min(elapsed, duration) / duration - 1, 2)) + start;
	}
}
