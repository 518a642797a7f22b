// The host's part: lays out each scene from the game's classes, as the scenes would hold them, and delivers collisions.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenes are built in code at load time: Start hooks Build and DeliverCollisions into the engine
/// host, and the statics below carry the current range from its build to the collision check run
/// each frame.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Indexed by level: 0 is the menu, 1 the tutorial, 2 to 4 indoor and 5 to 9 outdoor, the order
	/// that BuildRange's outdoor test (level &gt;= 5) depends on.
	/// </summary>
	public static readonly string[] Names = { "Menu", "Tutorial", "Indoor 5m", "Indoor 10m", "Indoor 15m", "Outdoor 15m", "Outdoor 20m", "Outdoor 25m", "Outdoor 30m", "Outdoor 35m" };

	/// <summary>
	/// Metres from the bow to the target, by level: the tutorial, then three indoor and five
	/// outdoor ranges.
	/// </summary>
	public static readonly float[] Distances = { 0, 10, 5, 10, 15, 15, 20, 25, 30, 35 };

	/// <summary>
	/// The bow's force factor: a circle as wide as 0.76 of the screen sends the arrow at about 61 m/s.
	/// </summary>
	public const float BowSpeed = 4000;
	/// <summary>
	/// The target's height is worked out for this strength: with BowSpeed and one 0.02 s step it
	/// gives 0.76 × 4000 × 0.02 = 60.8 m/s, the launch speed used in BuildRange's flight time.
	/// </summary>
	public const float NominalStrength = 0.76f;

	/// <summary>
	/// The arrow's launch point at full raise and nominal draw.
	/// </summary>
	static readonly Vector3 Launch = new Vector3(-0.88f, -0.3f, 2.86f);

	public static GameObject Target, Ground;
	public static float BoardRadius;
	/// <summary>
	/// Null while the menu is loaded, which switches DeliverCollisions off.
	/// </summary>
	static Bow bow;

	/// <summary>
	/// Starts the engine afresh with the given preferences file and these scenes.
	/// </summary>
	public static void Start(string prefsFile)
	{
		// Reset destroys every object, kept ones too, before the builder and collision hook are
		// installed, so nothing from an earlier run reaches the first load.
		EngineHost.Reset(prefsFile);
		EngineHost.SceneBuilder = Build;
		EngineHost.AfterPhysics = DeliverCollisions;
	}

	/// <summary>
	/// EngineHost.LoadScene runs this with building set, so nothing made here is woken until the
	/// whole scene exists; a level outside 0 to 9 throws on an array index.
	/// </summary>
	static string Build(int level)
	{
		if (level == 0)
			BuildMenu();
		else
			BuildRange(level);
		return Names[level];
	}

	/// <summary>
	/// A null parent makes a root object, which the next scene load destroys unless it is kept
	/// across loads.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.SetParent(parent);
		return go;
	}

	static GameObject Ui(string name, Transform parent, params Type[] types)
	{
		return Obj(name, parent, types.Append(typeof(RectTransform)).ToArray());
	}

	static Text Label(string name, Transform parent, params Type[] types)
	{
		return Ui(name, parent, types.Append(typeof(Text)).ToArray()).GetComponent<Text>();
	}

	/// <summary>
	/// Deactivated while building, so LoadScene's wake-up pass skips this object and all its
	/// children: none of their components gets Awake at load.
	/// </summary>
	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static GameObject Fading(string name, Transform parent)
	{
		return Ui(name, parent, typeof(Image), typeof(FadeInOut));
	}

	static void BuildMenu()
	{
		// Clearing bow makes DeliverCollisions return at once in the menu, where Target and Ground
		// went with the last range's roots.
		bow = null;
		Transform canvas = Ui("Canvas", null, typeof(Canvas)).transform;
		GameObject adPanel = Ui("AdPanel", canvas, typeof(BannerManager));
		adPanel.GetComponent<BannerManager>().canvas = canvas.GetComponent<Canvas>();

		MenuCamera camera = Obj("Main Camera", null, typeof(SpringInterpolator), typeof(MenuCamera)).GetComponent<MenuCamera>();
		camera.transform.localPosition = new Vector3(52.34f, -10.72f, -260f);
		camera.target = Obj("Target", null, typeof(SpringInterpolator));
		camera.target.transform.localEulerAngles = new Vector3(0, 130.8f, 2.55f);
		camera.title = Obj("Title", null);
		camera.backgroundPlane = Obj("Background", null);
		camera.mainMenuRect = (RectTransform)Ui("MainMenu", canvas).transform;
		camera.mainMenuRect.sizeDelta = new Vector2(600, 1000);

		GameSelectorMenu menu = Ui("Menus", canvas, typeof(SpringInterpolator), typeof(GameSelectorMenu)).GetComponent<GameSelectorMenu>();
		menu.menuCamera = camera;
		menu.bannerManager = adPanel.GetComponent<BannerManager>();
		menu.interstitialManager = Obj("Interstitial", null, typeof(InterstitialManager)).GetComponent<InterstitialManager>();
		menu.LoadingScreen = Inactive(Ui("LoadingScreen", canvas, typeof(LoadingScreen))).GetComponent<LoadingScreen>();
		menu.ExitDialog = Inactive(Ui("ExitDialog", canvas, typeof(ExitDialog)));
		menu.LocationSelector = Ui("LocationSelector", menu.transform);
		menu.LocationSelectorContent = Ui("Content", menu.LocationSelector.transform);
		var star = new Sprite();
		var grayStar = new Sprite();
		// One button for each playable level, 1 to 9, found later by its level field; every button
		// shares the same pair of star sprites.
		for (int level = 1; level <= 9; level++) {
			LevelSelectorButton button = Ui(Names[level], menu.LocationSelectorContent.transform, typeof(Button), typeof(LevelSelectorButton)).GetComponent<LevelSelectorButton>();
			button.level = level;
			button.highscoreText = Label("Record", button.transform);
			button.star1Image = Ui("Star1", button.transform, typeof(Image)).GetComponent<Image>();
			button.star2Image = Ui("Star2", button.transform, typeof(Image)).GetComponent<Image>();
			button.star3Image = Ui("Star3", button.transform, typeof(Image)).GetComponent<Image>();
			button.Star = star;
			button.GrayStar = grayStar;
			button.LockedOverlay = Inactive(Ui("Locked", button.transform));
		}

		menu.OptionsMenu = Ui("Options", menu.transform);
		Transform options = menu.OptionsMenu.transform;
		SoundsToggle sounds = Ui("Sounds", options, typeof(SoundsToggle)).GetComponent<SoundsToggle>();
		sounds.enableSoundsButton = Ui("EnableSounds", options, typeof(Button));
		sounds.disableSoundsbutton = Ui("DisableSounds", options, typeof(Button));
		MessagesToggle messages = Ui("Messages", options, typeof(MessagesToggle)).GetComponent<MessagesToggle>();
		messages.enableMessagesButton = Ui("EnableMessages", options, typeof(Button));
		messages.disableMessagesbutton = Ui("DisableMessages", options, typeof(Button));
		Ui("RemoveAds", options, typeof(Button), typeof(RemoveAds)).GetComponent<RemoveAds>().AdPanel = adPanel;
		Ui("RestorePurchases", options, typeof(Button), typeof(RestorePurchases));
	}

	/// <summary>
	/// The tutorial (level 1) or a range: the bow, the target, the ground, the displays and the
	/// game menu.
	/// </summary>
	static void BuildRange(int level)
	{
		// Level 1 is the tutorial; levels 5 and up are outdoor, with the larger face and wind.
		bool tutorial = level == 1;
		bool outdoor = level >= 5;
		Transform canvas = Ui("Canvas", null, typeof(Canvas)).transform;
		bow = BuildBow(tutorial);
		Obj("Gesture", null, typeof(Gesture));

		// Ring widths of a 40 cm indoor face and a 122 cm outdoor face; the target stands where a
		// nominal draw aimed at the screen's centre falls.
		float ringWidth = outdoor ? 0.061f : 0.02f;
		// This is the time, in seconds, for the arrow to reach the target at 60.8 m/s. Level 2 (5
		// m): (5 − 2.86) / 60.8 ≈ 0.0352 s; level 9 (35 m): 32.14 / 60.8 ≈ 0.529 s.
		float flight = (Distances[level] - Launch.z) / (NominalStrength * BowSpeed * 0.02f);
		Target = Obj("Target", null, typeof(HitRecognizer), typeof(AudioSource));
		// The drop is g/2 × (t² + 0.02 t), which matches Frame's integration exactly: gravity is
		// added to the velocity before the move, so n steps fall g × 0.02² × n(n+1)/2. For level
		// 2, 4.905 × (0.00124 + 0.0007) ≈ 0.0095, putting the centre at y ≈ −0.3095; level 9 drops
		// about 1.42 m.
		Target.transform.localPosition = new Vector3(Launch.x, Launch.y - 4.905f * (flight * flight + 0.02f * flight), Distances[level]);
		Target.GetComponent<HitRecognizer>().RingWidth = ringWidth;
		// The board reaches one ring past the tenth, so an arrow in that band still hits and
		// scores 0. Indoors that is 0.02 × 11 = 0.22 m; outdoors, 0.061 × 11 = 0.671 m.
		BoardRadius = ringWidth * 11;
		Ground = Obj("Ground", null, typeof(Ground), typeof(AudioSource));
		// Half a metre below the board's lower edge. For level 2 that is −0.3095 − 0.22 − 0.5 ≈
		// −1.03, and an arrow that misses the board is caught when it falls that far.
		Ground.transform.localPosition = new Vector3(0, Target.transform.localPosition.y - BoardRadius - 0.5f, 0);

		Feedback feedback = Ui("Feedback", canvas, typeof(Feedback)).GetComponent<Feedback>();
		feedback.FeedbackText = Label("Warning", feedback.transform, typeof(FadeInOut));
		feedback.WarningImage = Fading("WarningImage", feedback.transform);
		feedback.PositiveFeedbackText = Label("Praise", feedback.transform, typeof(FadeInOut));
		feedback.PositiveImage = Fading("PraiseImage", feedback.transform);
		bow.feedback = feedback;
		Ui("FailFlash", canvas, typeof(Image), typeof(FailVisualization));

		GameCamera camera = Obj("Main Camera", null, typeof(SpringInterpolator), typeof(GameCamera)).GetComponent<GameCamera>();
		camera.transform.localPosition = new Vector3(-0.5f, 1.5f, -10f);
		camera.Target = Target;

		StarDisplay stars = Ui("Stars", canvas, typeof(StarDisplay)).GetComponent<StarDisplay>();
		stars.star1Image = Ui("Star1", stars.transform, typeof(Image), typeof(SpringInterpolator));
		stars.star2Image = Ui("Star2", stars.transform, typeof(Image), typeof(SpringInterpolator));
		stars.star3Image = Ui("Star3", stars.transform, typeof(Image), typeof(SpringInterpolator));
		stars.Star = new Sprite();
		stars.GrayStar = new Sprite();

		GameMenu menu = Ui("GameMenu", canvas, typeof(GameMenu)).GetComponent<GameMenu>();
		menu.GameCamera = camera;
		menu.PauseButton = Ui("PauseButton", menu.transform, typeof(Button), typeof(SpringInterpolator));
		menu.ResumeButton = Inactive(Ui("ResumeButton", menu.transform, typeof(Button)));
		menu.PauseButtons = Ui("PauseButtons", menu.transform, typeof(SpringInterpolator));
		menu.ShareButton = Inactive(Ui("ShareButton", menu.PauseButtons.transform, typeof(Button)));
		menu.LeaderboardButton = Inactive(Ui("LeaderboardButton", menu.PauseButtons.transform, typeof(Button)));
		menu.NextLevelButton = Inactive(Ui("NextLevelButton", menu.PauseButtons.transform, typeof(Button)));
		menu.ExitDialog = Inactive(Ui("ExitDialog", canvas, typeof(ExitDialog)));
		menu.AdPanel = Ui("AdPanel", canvas, typeof(SpringInterpolator), typeof(BannerManager));
		menu.AdPanel.GetComponent<BannerManager>().canvas = canvas.GetComponent<Canvas>();
		menu.LoadingScreen = Inactive(Ui("LoadingScreen", canvas, typeof(LoadingScreen))).GetComponent<LoadingScreen>();

		// The tutorial gets a TutorialGame instead of a Game, with no score displays, interstitial
		// or screenshot camera.
		if (tutorial)
			BuildTutorial(canvas);
		else {
			menu.InterstitialAd = Obj("Interstitial", null, typeof(InterstitialManager)).GetComponent<InterstitialManager>();
			menu.ScreenshotCamera = Inactive(Obj("ScreenshotCamera", null, typeof(ScreenshotCamera))).GetComponent<ScreenshotCamera>();
			BuildScoring(canvas);
			// maxWind is 10 outdoors and 0 on the indoor ranges.
			Obj("Game", null, typeof(Game)).GetComponent<Game>().maxWind = outdoor ? 10 : 0;
		}
	}

	/// <summary>
	/// The bow turns on Y (aim left and right) and on Z (raise, 70 degrees at full raise, and aim up
	/// and down). The arrow's holder is turned so that at full raise the arrow lies along the range,
	/// and drawing moves it along its own line.
	/// </summary>
	static Bow BuildBow(bool raised)
	{
		// The bow, its aim shaker and its spring share one root; the rotation objects nest as
		// root, horizontal, vertical, and then the arrow holder, bow model and back rotation.
		GameObject root = Obj("Bow", null, typeof(Bow), typeof(AimShaker), typeof(SpringInterpolator));
		// Raised puts the root at Launch.y; otherwise it starts at y = −4, below the launch
		// height.
		root.transform.localPosition = new Vector3(Launch.x, raised ? Launch.y : -4f, 0);
		GameObject horizontal = Obj("BowFrontHorizontalRotation", root.transform, typeof(SpringInterpolator));
		horizontal.transform.localEulerAngles = new Vector3(0, 270, 0);
		GameObject vertical = Obj("BowFrontVerticalRotation", horizontal.transform, typeof(SpringInterpolator));
		GameObject holder = Obj("ArrowHolder", vertical.transform);
		// At full raise the vertical object's 70 degrees on Z and this −70 cancel, and the
		// horizontal object's 270 degrees on Y turns the holder's x axis onto world z, so the
		// arrow points down the range.
		holder.transform.localEulerAngles = new Vector3(0, 0, -70);

		Bow bow = root.GetComponent<Bow>();
		bow.speed = BowSpeed;
		bow.bowFrontHorizontalRotation = horizontal;
		bow.bowFrontVerticalRotation = vertical;
		bow.arrowObject = Obj("Arrow", holder.transform, typeof(SpringInterpolator));
		// The offset is 6.86 along that axis, so at full raise with no draw the arrow lies 6.86 m
		// down the range from the root.
		bow.arrowObject.transform.localPosition = new Vector3(6.86f, 0, 0);
		bow.arrowObject.transform.localEulerAngles = new Vector3(0, 90, 0);
		bow.bowObject = Obj("BowModel", vertical.transform, typeof(SpringInterpolator));
		bow.bowObject.transform.localPosition = new Vector3(-5, 0, 0);
		bow.bowBaseBackRotation = Obj("BowBaseBackRotation", vertical.transform, typeof(SpringInterpolator));
		bow.bowBaseBackRotation.transform.localPosition = new Vector3(-5, 0, 0);
		bow.bowBackRotation = Obj("BowBackRotation", bow.bowBaseBackRotation.transform, typeof(SpringInterpolator), typeof(Animator));
		bow.bowBackRotation.transform.localEulerAngles = new Vector3(0, 10, 10);
		bow.arrow = Obj("ArrowPrefab", null, typeof(Rigidbody), typeof(ArrowBehavior));
		// The arrow template is taken out of the scene, so it gets no messages and only its clones
		// fly; DeliverCollisions looks only at the arrows listed in bow.arrows.
		EngineHost.Asset(bow.arrow);

		AimShaker shaker = root.GetComponent<AimShaker>();
		shaker.m_horizontalRotationObject = horizontal;
		shaker.m_verticalRotationObject = vertical;
		return bow;
	}

	static void BuildScoring(Transform canvas)
	{
		ScoreDisplay score = Ui("Score", canvas, typeof(ScoreDisplay)).GetComponent<ScoreDisplay>();
		score.totalScoreText = Label("Total", score.transform);
		score.arrowsLeftText = Label("ArrowsLeft", score.transform, typeof(FadeInOut));
		score.arrowsLeftCell = Fading("ArrowsLeftCell", score.transform);
		score.scoreSheet = Ui("ScoreSheet", score.transform);
		// This root template for score-sheet cells is kept out of the scene by Asset, so only its
		// clones show.
		score.HitCellTemplate = Ui("HitCell", null, typeof(ScoreHitCell), typeof(SpringInterpolator));
		((RectTransform)score.HitCellTemplate.transform).sizeDelta = new Vector2(40, 40);
		score.HitCellTemplate.GetComponent<ScoreHitCell>().scoreText = Label("Score", score.HitCellTemplate.transform);
		EngineHost.Asset(score.HitCellTemplate);

		Label("HitDisplay", canvas, typeof(FadeInOut), typeof(HitDisplay));

		WindMeter wind = Ui("WindMeter", canvas, typeof(SpringInterpolator), typeof(WindMeter)).GetComponent<WindMeter>();
		wind.windText = Label("Wind", wind.transform);
		wind.windIcon = Ui("WindIcon", wind.transform, typeof(SpringInterpolator));

		HighScoreDisplay record = Ui("HighScore", canvas, typeof(AudioSource), typeof(HighScoreDisplay)).GetComponent<HighScoreDisplay>();
		record.throphyIcon = Ui("Trophy", record.transform, typeof(Image), typeof(SpringInterpolator));
		record.title = Label("NewRecord", record.transform, typeof(FadeInOut)).gameObject;
	}

	static void BuildTutorial(Transform canvas)
	{
		TutorialGame game = Obj("Tutorial", null, typeof(TutorialGame)).GetComponent<TutorialGame>();
		game.Popup = BuildPopup("Popup", canvas);
		game.StrengthPopup = BuildPopup("StrengthPopup", canvas);
		game.CircleSizeInstructions = Ui("CircleSizePicture", game.StrengthPopup.transform, typeof(Image));
		game.CircleQualityInstructions = Ui("CircleQualityPicture", game.StrengthPopup.transform, typeof(Image));
		game.Toast = Ui("Toast", canvas, typeof(Image), typeof(TutorialInstructionsToast)).GetComponent<TutorialInstructionsToast>();
		game.Toast.instructionsText = Label("Text", game.Toast.transform);
		game.HelperLine = Obj("HelperLine", null, typeof(Renderer), typeof(FadeInOut), typeof(TutorialHelperLineBehavior));
		game.HelperLine.GetComponent<FadeInOut>().InitialAlpha = 0;
		game.HelperLine.GetComponent<TutorialHelperLineBehavior>().TargetColor = new Color(0, 1, 0, 1);
	}

	static TutorialInstructionsPopup BuildPopup(string name, Transform canvas)
	{
		// Popups start inactive, so neither a popup nor its children are woken at load; this
		// includes the strength popup's two instruction pictures.
		TutorialInstructionsPopup popup = Inactive(Ui(name, canvas, typeof(Image), typeof(TutorialInstructionsPopup))).GetComponent<TutorialInstructionsPopup>();
		popup.instructionsText = Label("Text", popup.transform);
		popup.successImage = Ui("Success", popup.transform, typeof(Image));
		popup.failImage = Ui("Fail", popup.transform, typeof(Image));
		return popup;
	}

	/// <summary>
	/// An arrow that crosses the target's plane within the board hits the target there; one that
	/// falls to the ground's height hits the ground.
	/// </summary>
	static void DeliverCollisions()
	{
		// With no range loaded, there is no target or ground to hit.
		if (bow == null)
			return;
		// The loop runs over a copy, so a handler that changes the bow's list cannot break it.
		// Destroyed, inactive and kinematic arrows are skipped, and HitRecognizer makes an arrow
		// kinematic when it hits, so each target hit is delivered once.
		foreach (GameObject arrow in bow.arrows.ToArray()) {
			if (arrow == null || !arrow.activeSelf || arrow.GetComponent<Rigidbody>().isKinematic)
				continue;
			Rigidbody body = arrow.GetComponent<Rigidbody>();
			Vector3 now = arrow.transform.position;
			// Frame moves each body by its new velocity × deltaTime, so subtracting that gives
			// exactly where the arrow was at the start of this frame.
			Vector3 before = now - body.velocity * Time.deltaTime;
			Vector3 centre = Target.transform.position;
			// True only on the frame the arrow passes the target's plane from in front; an arrow
			// that crosses outside the board goes on to the ground test.
			if (before.z < centre.z && now.z >= centre.z) {
				// Linear interpolation to the plane. With before at z 4.9, now at 6.1 and the
				// target at 5, the fraction is 0.1 / 1.2 ≈ 0.083 of the step.
				Vector3 crossing = before + (now - before) * ((centre.z - before.z) / (now.z - before.z));
				// Taking the Vector3s as Vector2s drops z, so this is the distance across the face
				// in x and y.
				if (Vector2.Distance(crossing, centre) <= BoardRadius) {
					// The arrow is put on the face before the collision, so HitRecognizer measures
					// its ring from there.
					arrow.transform.position = crossing;
					EngineHost.Collide(Target, arrow);
					continue;
				}
			}
			// This is reached only when no target hit was delivered on this frame, so an arrow is
			// never sent to both.
			if (now.y <= Ground.transform.position.y)
				EngineHost.Collide(Ground, arrow);
		}
	}
}
