/*
 * Moves the camera by retargeting its SpringInterpolator. It returns to the play view on a new
 * round or resume, and moves to a view offset from Target on pause or, after a short delay, at
 * game over. The tutorial scene listens to TutorialGame instead of Game.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	public GameObject Target;
	/// <summary>
	/// Records which game's events were subscribed, so OnDestroy removes the matching ones.
	/// </summary>
	bool isTutorial;

	// Use this for initialization
	void Start () {
		if(Application.loadedLevel == 1) {
			// Tutorial
			TutorialGame.OnGameOver += onGameOver;
			isTutorial = true;
		}
		else {
			Game.OnGameOver += onGameOver;
		    Game.OnNewGame += onNewGame;
		}

		GameMenu.OnPauseGame += HandleOnPauseGame;
		GameMenu.OnContinueGame += HandleOnContinueGame;
	}

	private void HandleOnContinueGame ()
	{
		GetComponent<SpringInterpolator>().SpringStrength = 3.5f;
		GetComponent<SpringInterpolator>().TargetPos = new Vector3(-0.5f, 1.5f, -10f);
	}

	private void HandleOnPauseGame ()
	{
		GetComponent<SpringInterpolator>().SpringStrength = 3.5f;
		GetComponent<SpringInterpolator>().TargetPos  = new Vector3(0, -3f, Target.transform.localPosition.z - 13f);
	}

	void OnDestroy() {
		if(!isTutorial) {
			Game.OnNewGame-= onNewGame;
			Game.OnGameOver -= onGameOver;
		}
		else {
			TutorialGame.OnGameOver -= onGameOver;
		}

		GameMenu.OnPauseGame -= HandleOnPauseGame;
		GameMenu.OnContinueGame -= HandleOnContinueGame;
	}

	void onNewGame() {
		GetComponent<SpringInterpolator>().SpringStrength = 1.5f;
		GetComponent<SpringInterpolator>().TargetPos  = new Vector3(-0.5f, 1.5f, -10f);
	}
		
	void onGameOver() {
		// Delayed 0.45 s and driven by a weaker spring, so the camera drifts more slowly toward
		// the target than on pause.
		Invoke("doMoveToTarget", 0.45f);
	}

	void doMoveToTarget() {
		GetComponent<SpringInterpolator>().SpringStrength = 0.85f;
		GetComponent<SpringInterpolator>().TargetPos  = new Vector3(0, -3f, Target.transform.localPosition.z - 13f);
	}
}
