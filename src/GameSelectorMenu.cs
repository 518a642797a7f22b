/*
 * Drives the start scene: a main menu that slides aside to reveal the location selector or
 * options, Escape handling, and delayed loading of a chosen level. The current screen lives in a
 * static field that survives scene loads. Returning from a game therefore reopens the location
 * selector without animation and skips the camera launch animation. The selector's scroll position
 * is stored in PlayerPrefs when a level is chosen and restored on start.
 */
using UnityEngine;

public class GameSelectorMenu : MonoBehaviour {
	enum State
	{
	    MainMenu,
	    LocationSelector,
	    Options,
	}
	
	public MenuCamera menuCamera;
	public GameObject LocationSelector;
	public GameObject OptionsMenu;
	public GameObject LocationSelectorContent;
	public GameObject ExitDialog;
	public LoadingScreen LoadingScreen;
	public InterstitialManager interstitialManager;
	public BannerManager bannerManager;
	/// <summary>
	/// Static, so the last screen shown is still known when this scene loads again.
	/// </summary>
	private static State state = State.MainMenu; 

	private int requestedLevel;
				
	// Use this for initialization
	void Awake () {
		if(state == State.LocationSelector)
			ShowLocationSelector (false);
	}

	void Start() {
		if(state == State.MainMenu) {
			// Invoked by name after 0.1 s, and only when the scene starts on the main menu.
			Invoke ("DoLaunchCameraAction", 0.1f);
		}

		if(PlayerPrefs.HasKey ("LocationSelectorPos_v1")) {
			Vector3 localPos = LocationSelectorContent.transform.localPosition;
			LocationSelectorContent.transform.localPosition = new Vector3(PlayerPrefs.GetFloat("LocationSelectorPos_v1"), localPos.y, localPos.z);
		}
	}
	
	private void DoLaunchCameraAction() {
		menuCamera.LaunchCameraAnimation();
	}
	
	public void NewGame(int level)
	{
		PlayerPrefs.SetFloat("LocationSelectorPos_v1", LocationSelectorContent.transform.localPosition.x);
		PlayerPrefs.Save();
		// Stored because doLoadLevel runs later through Invoke, which passes no arguments.
		requestedLevel = level; 
		LoadingScreen.Show(level);
		Application.targetFrameRate = 5; // dirty trick to smooth loading
		// Level indices below 5 wait 2 s before loading, the rest 0.5 s; the frame rate stays at 5
		// until then.
		if(level < 5) { // large operation only for indoor maps
			 Invoke ("doLoadLevel", 2.0f);
		}
		else {
			Invoke ("doLoadLevel", 0.5f);
		}
		bannerManager.HideBanner();
	}

	void doLoadLevel() {
		Application.targetFrameRate = 60;
		Application.LoadLevel ( requestedLevel );
	}
	
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			switch (state) {
			case State.LocationSelector:
				BackToMainMenu ();
				break;
			case State.Options:
				BackToMainMenu ();
				break;
			case State.MainMenu:
				if(ExitDialog.activeSelf) {
					Application.Quit();
				}
				else {
					ExitDialog.SetActive(true);
				}
				break;
			}
		}
	}
	
	public void ShowLocationSelector(bool animated = true)
	{
		if(LocationSelector != null) {
			LocationSelector.SetActive(true);
		}
		if(OptionsMenu != null) {
			OptionsMenu.SetActive(false);
		}
		menuCamera.ZoomOutAnimation (animated);
		
		// The menu moves 500 units left. Animated calls use the spring; otherwise the position is
		// set at once, as the call from Awake needs.
		Vector3 targetPos = new Vector3(-500, 0, 0);
		if(animated) {
			GetComponent<SpringInterpolator>().SpringStrength = 4f;
			GetComponent<SpringInterpolator>().TargetPos = targetPos;
		}
		else {
			gameObject.transform.localPosition = targetPos;
		}
		state = State.LocationSelector;
	}

	public void BackToMainMenu()
	{
		menuCamera.ZoomInAnimation ();
		GetComponent<SpringInterpolator>().SpringStrength = 4.5f;
		GetComponent<SpringInterpolator>().TargetPos = new Vector3(0, 0, 0);
		state = State.MainMenu;
	}
	
	public void ShowOptions()
	{
		if(LocationSelector != null) {
			LocationSelector.SetActive(false);
		}
		if(OptionsMenu != null) {
			OptionsMenu.SetActive(true);
		}

		menuCamera.ZoomOutAnimation (true);
		
		Vector3 targetPos = new Vector3(-500, 0, 0);
		GetComponent<SpringInterpolator>().SpringStrength = 4f;
		GetComponent<SpringInterpolator>().TargetPos = targetPos;
		state = State.Options;
	}

	public void ShowFacebook() {
		Application.OpenURL ("https://www.facebook.com/example.page");
	}
}
