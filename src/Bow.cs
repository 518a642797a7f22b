/*
 * Drives the bow and arrow from draw-gesture events. OnDrawBegin rolls a random tilt and restarts
 * the draw animation. OnDrawProgessed pulls the bow and arrow springs by draw progress, turns the
 * touch point into aim angles for AimShaker, and scrubs the animation. OnShootGestureRecognized
 * launches a wind-affected arrow, rates the shot, and schedules putDown and a reload sound. The
 * static active flag gates arrow display, shooting and the reload sound; Game or TutorialGame
 * events, chosen by scene, control new game, game over and wind.
 */
using UnityEngine;
using System.Collections;

public class Bow : MonoBehaviour {

	public GameObject arrow;
	public System.Collections.ArrayList arrows;
	public GameObject bowFrontHorizontalRotation;
	public GameObject bowFrontVerticalRotation;
	public GameObject bowBaseBackRotation;
	public GameObject bowBackRotation;
	public GameObject bowObject;
	public GameObject arrowObject;

	public Feedback feedback;

	public float horizontalSpeed = 1.0f;
	public float verticalSpeed = 1.0f;
	public float speed = 30.0f;

	private Vector3 m_penaltyVector;

	public AudioSource ShootAudioSource;
	public AudioSource ReloadAudioSource;

	/// <summary>
	/// Static, so every Bow shares this flag, and Activate and Disable set it without an instance.
	/// </summary>
	private static bool active = false;

	private bool isTutorial;
	private float currentWind;
	/// <summary>
	/// Sum of shot qualities since the last onNewGame; onGameOver divides it by 12.
	/// </summary>
	private float qualitySum;
	
	public delegate void ArrowShowHandler(bool wasSmooth);
	public static event ArrowShowHandler OnArrowShot;

	void Awake() {
	
		arrows = new System.Collections.ArrayList ();

		DrawGestureRecognizer.ShootGestureRecognized += OnShootGestureRecognized;
		DrawGestureRecognizer.DrawBegan += OnDrawBegin;
		DrawGestureRecognizer.DrawProgressed += OnDrawProgessed;
		DrawGestureRecognizer.DrawFailed += OnDrawFailed;

		GameMenu.OnPauseGame += HandleOnPauseGame;
		GameMenu.OnContinueGame += HandleOnContinueGame;

		// Scene index 1 counts as the tutorial. There only TutorialGame's game over is subscribed,
		// so wind stays 0 and onNewGame never runs. OnDestroy uses isTutorial to pick which events
		// to remove.
		if (Application.loadedLevel == 1) {
			isTutorial = true;
			TutorialGame.OnGameOver += onGameOver;
		} else {
			Game.OnGameOver += onGameOver;
			Game.OnNewGame += onNewGame;
			Game.OnWindChanged += HandleOnWindChanged;
		}

		// Speed 0 freezes the animator, so each Play with a normalized time just poses the draw at
		// that point.
		bowBackRotation.GetComponent<Animator> ().speed = 0;

		GameObject newArrow = Instantiate(arrow, arrowObject.transform.position, arrowObject.transform.rotation) as GameObject;

		Destroy (newArrow);
		
	}

	void HandleOnWindChanged (float windAmount)
	{
		currentWind = windAmount;
	}

	void OnDestroy()
	{
		DrawGestureRecognizer.ShootGestureRecognized -= OnShootGestureRecognized;
		DrawGestureRecognizer.DrawBegan -= OnDrawBegin;
		DrawGestureRecognizer.DrawProgressed -= OnDrawProgessed;
		DrawGestureRecognizer.DrawFailed -= OnDrawFailed;

		GameMenu.OnPauseGame -= HandleOnPauseGame;
		GameMenu.OnContinueGame -= HandleOnContinueGame;

		if (!isTutorial) {
			Game.OnNewGame -= onNewGame;
			Game.OnGameOver -= onGameOver;
			Game.OnWindChanged -= HandleOnWindChanged;
		}
		else {
			TutorialGame.OnGameOver -= onGameOver;
		}

	}

	public static void Activate() {
		active = true;
		Gesture.Active = true;
	}

	public static void Disable() {
		active = false;
		Gesture.Active = false;
	}

	// Update is called once per frame
	void Update () {
	}

	void OnDrawBegin() {
		if (active) {
			arrowObject.SetActive (true);
		}

		// Random.value in [0,1] gives each axis a tilt from -7.5 to 7.5, which penaltyRatio scales
		// later.
		m_penaltyVector = new Vector3(0,Random.value*15 - 7.5f, Random.value*15 - 7.5f);

		bowBackRotation.GetComponent<Animator> ().Play ("DrawAction", -1, 0);

	}

	void OnDrawProgessed(float drawProgress, Vector2? aimPoint, float raiseProgress, float penaltyRatio) {

		// Example: drawProgress 0 puts the bow at x -5, the putDown rest spot, and 1 puts it at
		// -2.5. The arrow moves from 6.86 to 1.31.
		Vector3 bowPosition = new Vector3 (-5 + 2.5f * drawProgress, bowObject.transform.localPosition.y, bowObject.transform.localPosition.z);

		bowObject.GetComponent<SpringInterpolator> ().TargetPos = bowPosition;

		bowBaseBackRotation.GetComponent<SpringInterpolator> ().TargetPos = bowPosition;

		arrowObject.GetComponent<SpringInterpolator> ().TargetPos = 
						new Vector3 (6.86f - (5.55f) * drawProgress, arrowObject.transform.localPosition.y, arrowObject.transform.localPosition.z);

		float verticalRotation = 0;
		
		if (aimPoint.HasValue) {
			// Maps the touch y to about -1 at the bottom, 0 at the centre and +1 at the top, then
			// scales by verticalSpeed. Screen.height / 2 is integer division.
			verticalRotation = (aimPoint.Value.y - Screen.height / 2) / (Screen.height / 2) * verticalSpeed;
		}
		
		float horizontalRotation = 0;
		
		if (aimPoint.HasValue) {
			horizontalRotation = (aimPoint.Value.x - Screen.width/2) / (Screen.width/2) *	horizontalSpeed;
		}

		Interpolate.Function ease = Interpolate.Ease(Interpolate.EaseType.EaseInQuart);

		// Both aim angles are scaled by easeValue. At 0 the aim is yaw 270 and pitch 0, the rest
		// pose; at 1 it is 270 + horizontal and 70 + vertical.
		float easeValue = ease(0, 1, raiseProgress, 1); 

		// The aim goes through AimShaker rather than straight to the springs, so the shake offset
		// gets added.
		GetComponent<AimShaker> ().SetOriginalAim (new Vector3 (0, 270 + horizontalRotation * easeValue, 0), new Vector3 (0, 0, (70 + verticalRotation) * easeValue));
		bowBackRotation.GetComponent<SpringInterpolator> ().TargetRot = new Vector3 (0, 10, 10) + m_penaltyVector*penaltyRatio;
		bowBackRotation.GetComponent<Animator> ().Play ("DrawAction", -1, drawProgress);

	}

	void OnDrawFailed()
	{
		bowBackRotation.GetComponent<Animator> ().Play ("DrawAction", -1, 0);
		putDown ();
	}

	void OnShootGestureRecognized(Vector2 aimPoint, float strenght, float quality, bool wasSmooth) {

		if (active) {
			arrowObject.SetActive (false);
			GameObject newArrow = Instantiate(arrow, arrowObject.transform.position, arrowObject.transform.rotation) as GameObject;
			// Launch force grows linearly with strength. Example: strength 0.75 at speed 30 pushes
			// 22.5 times the forward direction.
			newArrow.GetComponent<Rigidbody> ().AddForce (arrowObject.transform.forward * strenght * speed);
			newArrow.GetComponent<ArrowBehavior> ().SetWind (currentWind);
			// Kept so Reset can destroy every fired arrow.
			arrows.Add (newArrow);
			if (OnArrowShot != null) {
				OnArrowShot (wasSmooth);
			}

			bowBackRotation.GetComponent<Animator> ().Play ("DrawAction", -1, 0);
			// Invoke finds putDown and reloadSound by name, so renaming those methods breaks these
			// delayed calls.
			Invoke ("putDown", 0.15f);

			Invoke ("reloadSound", 0.35f);
			if(ShootAudioSource != null)
				ShootAudioSource.Play();


			qualitySum += quality;

			// Only the first matching message shows. Example: strength 0.9 with quality 0.5 shows
			// only too-much-strength.
			if (feedback != null) {
				if (strenght > 0.825f)
				{
					feedback.ShowTooMuchStrength ();
				}
				else if (strenght < 0.7f) 
				{
					feedback.ShowNotEnoughStrength();
				}
				else if (quality < 1.0f)
				{
					feedback.ShowCircleNotRound();
				}
				else if(wasSmooth)
				{
					feedback.ShowSmoothShot();
				}
			}
		}

	}

	void putDown()
	{
		bowObject.GetComponent<SpringInterpolator> ().TargetPos = new Vector3 (-5, 0, 0);
		bowBaseBackRotation.GetComponent<SpringInterpolator> ().TargetPos = new Vector3 (-5, 0, 0);

		arrowObject.GetComponent<SpringInterpolator> ().TargetPos = new Vector3(6.86f, 0, 0);
		bowFrontHorizontalRotation.GetComponent<SpringInterpolator> ().TargetRot =  new Vector3(0, 270, 0);
		bowFrontVerticalRotation.GetComponent<SpringInterpolator> ().TargetRot =  new Vector3(0, 0, 0);
	
		bowBackRotation.GetComponent<SpringInterpolator> ().TargetRot =  new Vector3(0, 10, 10);

	}

	void reloadSound()
	{
		// active is checked at play time, so hiding the bow within 0.35 s of a shot silences the
		// reload sound.
		if(active && ReloadAudioSource != null)
			ReloadAudioSource.Play();
	}

	public void Reset()
	{
		putDown ();
		foreach (GameObject trueArrow in arrows) {
			Destroy(trueArrow);
		}
		arrows.Clear ();
	}

	private void onNewGame()
	{
		qualitySum = 0;
		// The bow turns active and slides into view only after 0.75 s.
		Invoke ("DoShowBow", 0.75f);
		Invoke ("reloadSound", 0.75f);

	}

	private void DoShowBow()
	{
		active = true;
		GetComponent<SpringInterpolator> ().TargetPos = new Vector3 (-0.88f, -0.3f, 0);	
	}

	private void onGameOver()
	{
		doHideBow ();
		
		// A stored value above 0 means messages are turned off. The default of 0 leaves
		// notifications on.
		bool hasNoNotifications = PlayerPrefs.GetInt(MessagesToggle.MESSAGES_PREF_KEY, 0) > 0 ? true : false;
		
		if(!hasNoNotifications)
		{
			
			// The divisor is a fixed 12, so fewer shots lower the average. Example: qualitySum 6
			// gives 0.5, which picks the roundness tip if both high scores are low.
			float avgQuality = qualitySum / 12.0f;
			if(avgQuality < 0.7f && Singleton<PlayerData>.Instance.GetHighScore(2) < 55 && Singleton<PlayerData>.Instance.GetHighScore(3) < 50)
			{
				// Both branches cancel notification 1 first, so at most one reminder with that id
				// stays scheduled.
				UTNotifications.Manager.Instance.CancelNotification(1);
				UTNotifications.Manager.Instance.ScheduleNotification(3600 ,"Core Archery" , "Try improving the roundness of your draw gesture!" , 1);
			}
			else
			{
				UTNotifications.Manager.Instance.CancelNotification(1);
				if(Singleton<PlayerData>.Instance.GetHighScore(4) < 55)
				{
					UTNotifications.Manager.Instance.ScheduleNotification(3600 ,"Core Archery" , "You're pretty good, but try outdoor!" , 1);
				}
			}
		}
	}

	private void doHideBow()
	{
		active = false;
		GetComponent<SpringInterpolator> ().TargetPos = new Vector3 (-0.88f, -4f, 0);
	}	
	
	void HandleOnContinueGame ()
	{
		Gesture.Active = true;
		// Gesture input resumes at once, but the bow becomes active only after 0.3 s.
		Invoke ("DoShowBow", 0.3f);
	}
	
	void HandleOnPauseGame ()
	{
		Gesture.Active = false;
		doHideBow ();
	}

}
