/*
 * Drives the main menu, the options toggles and the in-game menu through loaded scenes, checking
 * what each control shows, where the menu camera's spring target moves and which scene ends up
 * loaded. Every test starts on a fresh engine and preferences file from SceneTest, Play.Escape
 * acts as the back key, and Logged looks for platform calls such as quitting or opening a link in
 * the engine log. Inside each test the order matters, since every step relies on the menu state
 * the previous one left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void MainMenuShowsRecordsLocksRangesAndLoadsTheChosenOne()
	{
		// Record and stars are set before the first load so the level buttons read them when the
		// menu is built.
		PlayerData.Instance.SetHighScore(2, 90);
		PlayerData.Instance.SetStars(2, 2);
		Load(0);
		// Loading scene 0 again after BackToMainMenu must still leave the camera on the main-menu
		// target checked below.
		Find<GameSelectorMenu>().BackToMainMenu();
		Load(0);
		GameSelectorMenu menu = Find<GameSelectorMenu>();
		EngineHost.Run(0.1f);
		Assert.Equal(-200.72f, menu.menuCamera.GetComponent<SpringInterpolator>().TargetPos.z);

		// Sorting by level keeps the indices stable whatever order FindObjectsOfType returns.
		LevelSelectorButton[] buttons = Object.FindObjectsOfType<LevelSelectorButton>().OrderBy(b => b.level).ToArray();
		// A record of 90 out of 120 (twelve arrows of ten points) and two stars give two gold
		// sprites and one gray.
		Assert.Equal("Record: 90 / 120", buttons[1].highscoreText.text);
		Assert.Equal(new[] { buttons[1].Star, buttons[1].Star, buttons[1].GrayStar }, new[] { buttons[1].star1Image.sprite, buttons[1].star2Image.sprite, buttons[1].star3Image.sprite });
		// buttons[1] shows its locked overlay even with a record, buttons[2] is open but has no
		// record line, and buttons[3] cannot be pressed.
		Assert.True(buttons[1].LockedOverlay.activeSelf);
		Assert.False(buttons[2].LockedOverlay.activeSelf);
		Assert.False(buttons[2].highscoreText.gameObject.activeSelf);
		Assert.False(buttons[3].GetComponent<Button>().interactable);

		menu.ShowLocationSelector();
		Assert.False(menu.OptionsMenu.activeSelf);
		Assert.Equal(-240.6f, menu.menuCamera.GetComponent<SpringInterpolator>().TargetPos.z);
		// Escape leaves the location selector and brings the camera target back to the main-menu
		// depth.
		Play.Escape();
		Assert.Equal(-200.72f, menu.menuCamera.GetComponent<SpringInterpolator>().TargetPos.z);
		menu.ShowOptions();
		Assert.True(menu.OptionsMenu.activeSelf);
		Assert.False(menu.LocationSelector.activeSelf);
		// The first Escape closes options, the second opens the exit dialog on the main menu, and
		// the third quits.
		Play.Escape();
		Play.Escape();
		Assert.True(menu.ExitDialog.activeSelf);
		Play.Escape();
		Assert.True(Logged("Application.Quit"));
		menu.ShowFacebook();
		Assert.True(Logged("Application.OpenURL https://"));

		// Scene 3 is not loaded after 1.9 seconds of loading screen but is after 2.1.
		menu.NewGame(3);
		Assert.True(menu.LoadingScreen.gameObject.activeSelf);
		EngineHost.Run(1.9f);
		Assert.Equal(0, Application.loadedLevel);
		EngineHost.Run(0.2f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.NotNull(Find<Game>());
	}

	[Fact]
	public void OptionsMuteSoundsCancelRemindersAndAreRemembered()
	{
		Load(0);
		SoundsToggle sounds = Find<SoundsToggle>();
		sounds.DisableSounds();
		Assert.Equal(0, AudioListener.volume);
		// A notification is queued first so that DisableMessages has something to cancel.
		UTNotifications.Manager.Instance.ScheduleNotification(3600, "title", "text", 1);
		Find<MessagesToggle>().DisableMessages();
		Assert.Empty(UTNotifications.Manager.Instance.scheduled);

		// The exit dialog is confirmed, then Scenes.Start restarts the engine on the same
		// preferences file, so what follows can only come from saved settings.
		Play.Escape();
		Find<ExitDialog>().Confirm();
		Scenes.Start(PrefsFile);
		Load(0);
		sounds = Find<SoundsToggle>();
		Assert.Equal(0, AudioListener.volume);
		Assert.True(sounds.enableSoundsButton.activeSelf);
		Assert.False(sounds.disableSoundsbutton.activeSelf);
		Assert.True(Find<MessagesToggle>().enableMessagesButton.activeSelf);
		sounds.EnableSounds();
		Find<MessagesToggle>().EnableMessages();
		Assert.Equal(1, AudioListener.volume);
		// The stored preference is 0 once messages are on; ReminderTests sets it to 1 to turn them
		// off.
		Assert.Equal(0, PlayerPrefs.GetInt(MessagesToggle.MESSAGES_PREF_KEY));
	}

	[Fact]
	public void GameMenuPausesResumesAndAsksBeforeQuitting()
	{
		Load(2);
		// Two seconds let the range start before the pause.
		EngineHost.Run(2);
		GameMenu menu = Find<GameMenu>();
		Bow bow = Find<Bow>();
		// Pausing turns off gestures, lowers the bow's target to y -4, moves the camera to 13
		// units before the target and shows twelve score cells.
		menu.Pause();
		Assert.True(menu.ResumeButton.activeSelf);
		Assert.False(Gesture.Active);
		Assert.Equal(-4f, bow.GetComponent<SpringInterpolator>().TargetPos.y);
		Assert.Equal(Scenes.Target.transform.position.z - 13, menu.GameCamera.GetComponent<SpringInterpolator>().TargetPos.z);
		Assert.Equal(12, Object.FindObjectsOfType<ScoreHitCell>().Length);

		menu.Resume();
		Assert.True(menu.PauseButton.activeSelf);
		Assert.True(Gesture.Active);
		// After 0.6 seconds the bow's target is back at -0.3 and the cells are gone.
		EngineHost.Run(0.6f);
		Assert.Equal(-0.3f, bow.GetComponent<SpringInterpolator>().TargetPos.y);
		Assert.Empty(Object.FindObjectsOfType<ScoreHitCell>());

		// Escape pauses a running game, and a second Escape on the pause menu opens the exit
		// dialog.
		Play.Escape();
		Assert.True(menu.ResumeButton.activeSelf);
		Play.Escape();
		Assert.True(menu.ExitDialog.activeSelf);
		menu.ExitDialog.GetComponent<ExitDialog>().Cancel();
		Assert.False(menu.ExitDialog.activeSelf);
		Assert.False(Logged("Application.Quit"));
		menu.ExitDialog.GetComponent<ExitDialog>().Confirm();
		Assert.True(Logged("Application.Quit"));
		// Two more Escapes log a second quit, so the log holds exactly two quit lines.
		Play.Escape();
		Play.Escape();
		Assert.Equal(2, EngineHost.Log.Count(l => l == "Application.Quit"));
	}

	[Fact]
	public void NextRangeNeedsAStarAndBackToMenuLoadsTheMenu()
	{
		Load(2);
		GameMenu menu = Find<GameMenu>();
		// Twelve zeros earn no star and keep the next-range button disabled; ten fives make 50,
		// the one-star threshold, and enable it.
		Round(true, new int[12]);
		Assert.False(menu.NextLevelButton.GetComponent<Button>().interactable);
		Find<Game>().reset();
		Round(true, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 0, 0);
		Assert.True(menu.NextLevelButton.GetComponent<Button>().interactable);
		menu.NextLevel();
		Assert.True(menu.LoadingScreen.gameObject.activeSelf);
		EngineHost.Run(2.1f);
		Assert.Equal(3, Application.loadedLevel);

		menu = Find<GameMenu>();
		menu.BackToMenu();
		Assert.True(menu.LoadingScreen.gameObject.activeSelf);
		// A single frame is enough for the menu scene to appear.
		EngineHost.Frame();
		Assert.NotNull(Find<GameSelectorMenu>());

		// On range 9 the button is disabled, and NextLevel leaves scene 9 loaded after the same
		// 2.1 seconds.
		Load(9);
		menu = Find<GameMenu>();
		Assert.False(menu.NextLevelButton.GetComponent<Button>().interactable);
		menu.NextLevel();
		EngineHost.Run(2.1f);
		Assert.Equal(9, Application.loadedLevel);
	}

	[Fact]
	public void ShareSendsAScreenshotWithTheGamesText()
	{
		Load(2);
		// One frame after Share, the log holds the share text and a 1080x1920 picture.
		Find<GameMenu>().Share();
		EngineHost.Frame();
		Assert.True(Logged("Check out my score"));
		Assert.True(Logged("picture 1080x1920"));
	}
}
