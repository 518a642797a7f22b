using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh, with its own preferences file, and loads scenes as the game does.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string PrefsFile = Path.GetTempFileName();

	protected SceneTest()
	{
		Scenes.Start(PrefsFile);
	}

	public void Dispose()
	{
		EngineHost.Reset(null);
		File.Delete(PrefsFile);
	}

	protected static void Load(int level)
	{
		EngineHost.LoadScene(level);
		EngineHost.Run(0.1f);
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	protected static bool Logged(string text)
	{
		return EngineHost.Log.Any(line => line != null && line.Contains(text));
	}

	/// <summary>
	/// Shoots one arrow a score (with the gesture's smoothness) on the loaded range, as the bow's
	/// and the target's events would.
	/// </summary>
	protected static void Round(bool smooth, params int[] scores)
	{
		Game game = Find<Game>();
		foreach (int score in scores) {
			game.onArrowShot(smooth);
			Hit(score == 0 ? 10.5f : 10.5f - score);
		}
	}

	/// <summary>
	/// Delivers an arrow to the target at the given number of ring widths right of its centre.
	/// </summary>
	protected static GameObject Hit(float rings)
	{
		var arrow = new GameObject("Arrow", typeof(Rigidbody));
		arrow.transform.position = Scenes.Target.transform.position + new Vector3(rings * Scenes.Target.GetComponent<HitRecognizer>().RingWidth, 0, 0);
		EngineHost.Collide(Scenes.Target, arrow);
		return arrow;
	}
}
