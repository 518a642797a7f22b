/*
 * Drives the in-game menu: the pause button, the sliding pause panel with its banner, the
 * end-of-round buttons, sharing and scene changes. At game over it raises the end buttons. After 3
 * s it either opens the pause panel or shows an interstitial, and the ad's close-or-not-shown
 * event opens the panel. isPaused decides what Escape does and whether the delayed banner appears;
 * game over and Pause set it, and Resume clears it.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour {
	public delegate void PauseGameHandler();
	public static event PauseGameHandler OnPauseGame;

	public delegate void ContinueGameHandler();
	public static event ContinueGameHandler OnContinueGame;

    public GameObject PauseButton;
    public GameObject ResumeButton;
	public GameObject PauseButtons;
	public GameObject ShareButton;
	public GameObject LeaderboardButton;
	public GameObject NextLevelButton;
	public GameCamera GameCamera;
	public GameObject AdPanel;
	public GameObject ExitDialog;
	public ScreenshotCamera ScreenshotCamera;
	public InterstitialManager InterstitialAd;
	public LoadingScreen LoadingScreen;

	/// <summary>
	/// True while the pause panel is up or the round has ended; Escape handling and ShowBanner
	/// branch on it.
	/// </summary>
	bool isPaused;
	bool isTutorial;
			
	void Awake() {
	}

	// Use this for initialization
	void Start () {
		if(Application.loadedLevel == 1) {
			// Tutorial
			TutorialGame.OnGameOver += HandleOnGameOver;
			TutorialGame.OnFinalScoreReceived += HandleOnFinalScoreReceived;
			isTutorial = true;
		}
		else {
			Game.OnGameOver += HandleOnGameOver;
			Game.OnNewGame += HandleOnNewGame;
			Game.OnFinalScoreReceived += HandleOnFinalScoreReceived;
			InterstitialManager.OnInterstitialClosedOrNotShown += HandleOnInterstitialClosedOrNotShown;
		}

		// The last scene in the build has no next level, so its button is made non-interactive.
		if(Application.loadedLevel == Application.levelCount - 1) {
			NextLevelButton.GetComponent<Button>().interactable = false;
		}
	}

	void OnDestroy() {
		if(!isTutorial) {
			Game.OnGameOver -= HandleOnGameOver;
			Game.OnNewGame -= HandleOnNewGame;
			InterstitialManager.OnInterstitialClosedOrNotShown -= HandleOnInterstitialClosedOrNotShown;
			Game.OnFinalScoreReceived -= HandleOnFinalScoreReceived;
		}
		else {
			TutorialGame.OnGameOver -= HandleOnGameOver;
			TutorialGame.OnFinalScoreReceived -= HandleOnFinalScoreReceived;
		}
	}

    void HandleOnGameOver() {
		isPaused = true;
		ShareButton.SetActive(true);
		if(LeaderboardButton != null) {
			LeaderboardButton.SetActive(true);
			// The leaderboard button is shown but responds only while the player is signed in to
			// the cloud provider.
			LeaderboardButton.GetComponent<Button>().enabled = Pribetor.CloudOnce.Cloud.Provider.IsSignedIn;
		}
		NextLevelButton.SetActive(true);
		// Next stays disabled until a star is stored for this level; HandleOnFinalScoreReceived
		// enables it once the round earns a star.
		if(PlayerData.Instance.GetStars(Application.loadedLevel) == 0) {
			NextLevelButton.GetComponent<Button>().interactable = false;
		}

	    if(PauseButton != null && PauseButton.activeSelf) {
	        PauseButton.GetComponent<SpringInterpolator>().SpringStrength = 3.5f;
	        // Slides the pause button up out of the way for the end of the round; HandleOnNewGame
	        // brings it back.
	        PauseButton.GetComponent<SpringInterpolator>().TargetPos = new Vector3(-5f, 100f, 0f);
	    }

		if(InterstitialAd != null && InterstitialAd.IsTimeToShowAd()) {
			InterstitialAd.RequestInterstitial();
		}
		

		// The tutorial, the editor and scenes without an ad manager open the menu directly;
		// otherwise HandleOnInterstitialClosedOrNotShown opens it after the ad.
		if(InterstitialAd == null || Application.loadedLevel == 1 || Application.isEditor) {
			Invoke ("ShowPauseMenu", 3f);
		}
		else {
			Invoke ("ShowInterstitialAd", 3f);
		}
    }

	public void Pause() {
		ShareButton.SetActive(false);
		if(LeaderboardButton != null) {
			LeaderboardButton.SetActive(false);
		}
		NextLevelButton.SetActive(false);
	    PauseButton.SetActive(false);
	    ResumeButton.SetActive(true);
		if(OnPauseGame != null) {
			OnPauseGame();
		}
		ShowPauseMenu();

		isPaused = true;
	}

	void HandleOnFinalScoreReceived (int finalScore, int stars, bool isHighScore)
	{
		if(stars > 0) {
			NextLevelButton.GetComponent<Button>().interactable = true;
		}
	}

	void HandleOnNewGame ()
	{
		if(PauseButton != null && PauseButton.activeSelf) {
			PauseButton.GetComponent<SpringInterpolator>().SpringStrength = 4.5f;
			PauseButton.GetComponent<SpringInterpolator>().TargetPos = new Vector3(-5f, -5f, 0f);
		}
	}

	private void ShowBanner() {
		// Runs 0.4 s after the panel opens, so a resume within that time leaves the banner hidden.
		if(isPaused) {
			AdPanel.GetComponent<BannerManager>().ShowBanner();
		}
	}

	public void Resume() {
		isPaused = false;
		// The resume button is visible only after a manual pause, so after game over the pause
		// button is not brought back here.
		if(ResumeButton.activeSelf) {
			PauseButton.SetActive(true);
			ResumeButton.SetActive(false);
		}
		if(OnContinueGame != null) {
			OnContinueGame();
		}

		HidePauseMenu ();
	}

	public void BackToMenu() {
		AdPanel.GetComponent<BannerManager>().HideBanner();
		LoadingScreen.Show(Application.loadedLevel);
		// Progress is saved before scene 0 is loaded.
		PlayerData.Instance.Save (false);
		Application.LoadLevel (0);
	}

	public void Share() {
		ScreenshotCamera.RequestScreenShot();
		// DoShare unsubscribes itself, so each request leads to at most one share.
		ScreenshotCamera.OnScreenShotReady += DoShare;
	}

	public void DoShare() {
		ScreenshotCamera.OnScreenShotReady -= DoShare;
		SPShareUtility.ShareMedia("Core Archery", "Check out my score in Core Archery! The game is available for Android and iOS.", ScreenshotCamera.ShareScreenShot);
	}

	public void NextLevel() {
		if(Application.loadedLevel >= Application.levelCount - 1 ){
			return;
		}
		// The frame rate stays at 5 while the loading screen shows, and doLoadLevel restores it to
		// 60.
		Application.targetFrameRate = 5; // dirty trick to smooth loading
		NextLevelButton.GetComponent<Button>().interactable = false;
		LoadingScreen.Show(Application.loadedLevel + 1);
		AdPanel.GetComponent<BannerManager>().HideBanner();
		PlayerData.Instance.Save (false);
		// Scenes below index 5 wait 2 s before the load starts, later ones 0.5 s.
		if(Application.loadedLevel < 5) { // large operation only for indoor maps
			Invoke ("doLoadLevel", 2.0f);
		}
		else {
			Invoke ("doLoadLevel", 0.5f);
		}
	}

	void doLoadLevel() {
		Application.targetFrameRate = 60;
		// loadedLevel still names the current scene here, so this loads the following index.
		Application.LoadLevel ( Application.loadedLevel + 1);
	}

	void ShowPauseMenu() {
		AdPanel.GetComponent<SpringInterpolator>().SpringStrength = 3.5f;
		AdPanel.GetComponent<SpringInterpolator>().TargetPos = new Vector3(0, -4f, 0);
		Invoke ("ShowBanner", 0.4f);

		PauseButtons.GetComponent<SpringInterpolator>().SpringStrength = 3.5f;
		// The row shifts 42.5 right while the leaderboard button is visible; the next line snaps
		// the current x too, so only the vertical slide animates.
		PauseButtons.GetComponent<SpringInterpolator>().TargetPos = new Vector3( LeaderboardButton != null && LeaderboardButton.activeSelf ? 42.5f : 0 , 80f, 0);
		PauseButtons.transform.localPosition = new Vector3(LeaderboardButton != null && LeaderboardButton.activeSelf ? 42.5f : 0 , PauseButtons.transform.localPosition.y, 0); 
	
		if(OnPauseGame != null) {
			OnPauseGame();
		}
	}

	void HidePauseMenu() {
		AdPanel.GetComponent<SpringInterpolator>().SpringStrength = 4.5f;
		AdPanel.GetComponent<SpringInterpolator>().TargetPos  = new Vector3(0, -130f, 0);
		AdPanel.GetComponent<BannerManager>().HideBanner();
		
		PauseButtons.GetComponent<SpringInterpolator>().SpringStrength = 4.5f;
		// Both panels spring down to y -130, the same height from either menu.
		PauseButtons.GetComponent<SpringInterpolator>().TargetPos = new Vector3( LeaderboardButton != null && LeaderboardButton.activeSelf ? 42.5f : 0 , -130f, 0);
	}
		
	void ShowInterstitialAd() {
		InterstitialAd.ShowInterstitial ();
	}

	void HandleOnInterstitialClosedOrNotShown() {
		ShowPauseMenu ();
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// In the tutorial Escape only opens the exit dialog. Elsewhere the first press pauses,
			// the next opens the exit dialog, and a press while it is open quits.
			if(isTutorial) {
				ExitDialog.SetActive(true);
			}
			else {
				if(!isPaused) {
					Pause ();
				} else if(ExitDialog.activeSelf) {
					Application.Quit();
				} else {
					ExitDialog.SetActive(true);
				}
			}
		}
	}
}
