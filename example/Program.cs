// Starts the game as the engine would: the menu, then a round of twelve drawn shots on range 2, then the menu again.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The preferences file lives in the temp folder and is read at the start, not begun empty, so the
/// record printed before the round is whatever that file holds.
/// </summary>
static class Program
{
	/// <summary>
	/// Where each circle is drawn, in pixels from the screen's centre: off-centre circles aim off
	/// the centre.
	/// </summary>
	static readonly Vector2[] Aims = {
		new Vector2(0, 0), new Vector2(60, 0), new Vector2(0, -120), new Vector2(-200, 0), new Vector2(150, 150), new Vector2(0, 0),
		new Vector2(-300, 100), new Vector2(20, 30), new Vector2(0, 400), new Vector2(-80, -80), new Vector2(450, 0), new Vector2(10, -10),
	};

	static void Main()
	{
		Scenes.Start(Path.Combine(Path.GetTempPath(), "archery-example-prefs.txt"));
		EngineHost.LoadScene(0);
		// LoadScene has already woken the menu's objects; these frames give each script its Start
		// before the buttons are read.
		EngineHost.Run(1);
		Console.WriteLine("Range 2's button before the round: " + RecordOnButton(2));

		GameSelectorMenu menu = Object.FindObjectOfType<GameSelectorMenu>();
		menu.ShowLocationSelector();
		EngineHost.Run(0.5f);
		menu.NewGame(2);
		// The range scene loads during these frames, and the builder names level 2 Indoor 5m.
		EngineHost.Run(4);
		Console.WriteLine("Playing " + Application.loadedLevelName);

		Game.OnScoreChanged += (total, scores) => {
			if (scores.Count > 0) {
				// The nth score is paired with the bow's nth arrow; the offsets are in metres,
				// printed times 100 as centimetres.
				Vector3 offset = ((GameObject)Object.FindObjectOfType<Bow>().arrows[scores.Count - 1]).transform.position - Scenes.Target.transform.position;
				Console.WriteLine("Arrow " + scores.Count + ": " + scores[scores.Count - 1] + " points, " + (offset.x * 100).ToString("0.0") + " cm across and " + (offset.y * 100).ToString("0.0") + " cm up from the centre; total " + total);
			}
		};
		Game.OnFinalScoreReceived += (total, stars, isHighScore) =>
			Console.WriteLine("Total " + total + " / 120, " + stars + " stars" + (isHighScore ? ", a new record" : ""));
		foreach (Vector2 aim in Aims) {
			Play.Shoot(Play.Centre + aim);
			// The 1.5 seconds after each release let the arrow land and its score arrive before
			// the next circle is drawn.
			EngineHost.Run(1.5f);
		}
		EngineHost.Run(4);
		Console.WriteLine("Record on range 2: " + PlayerData.Instance.GetHighScore(2));

		Object.FindObjectOfType<GameMenu>().BackToMenu();
		EngineHost.Run(1);
		Console.WriteLine("Range 2's button after the round: " + RecordOnButton(2));
	}

	static string RecordOnButton(int level)
	{
		// First throws if no button has this level, so this only works in the menu scene, where
		// levels 1 to 9 have buttons.
		LevelSelectorButton button = Object.FindObjectsOfType<LevelSelectorButton>().First(b => b.level == level);
		// A hidden record text counts as no record.
		return button.highscoreText.gameObject.activeSelf ? button.highscoreText.text : "no record";
	}
}
