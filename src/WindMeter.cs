/*
 * Shows the current wind as a number and a direction icon, and stays hidden at zero scale until a
 * new game starts. Awake subscribes to Game's static events and OnDestroy unsubscribes. A new game
 * scales the meter in through SpringInterpolator after 0.6 seconds, and game over scales it back
 * to zero. A wind change sets a target value, and FixedUpdate moves the shown value toward it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindMeter : MonoBehaviour {

	public Text windText;
	public GameObject windIcon;
	float currentWind = 0;
	float targetWind = 0;

	void Awake() {
		Game.OnWindChanged += HandleOnWindChanged;
		Game.OnGameOver += HandleOnGameOver;
		Game.OnNewGame += HandleOnNewGame;
		// Zero scale also tells HandleOnWindChanged that the meter is hidden.
		GetComponent<RectTransform>().localScale = Vector3.zero;
	}

	void HandleOnPauseGame() {
	}

	void OnDestroy() {
		Game.OnWindChanged -= HandleOnWindChanged;
		Game.OnGameOver -= HandleOnGameOver;
		Game.OnNewGame -= HandleOnNewGame;
	}

	void HandleOnNewGame() {
		Invoke( "DoShowWindMeter", 0.6f );
	}

	void DoShowWindMeter() {
		GetComponent<SpringInterpolator>().TargetScale = new Vector3( 1, 1, 1 );
	}

	void HandleOnGameOver () {
		GetComponent<SpringInterpolator>().TargetScale = Vector3.zero;
	}

	void HandleOnWindChanged( float windAmount ) {
		targetWind = windAmount;

		var springInterpolator = windIcon.GetComponent<SpringInterpolator>();
		if (windAmount >= 0) {
			// While the meter is hidden, the icon's rotation is set directly as well as its spring
			// target.
			if (GetComponent<RectTransform>().localScale == Vector3.zero) {
				windIcon.transform.localRotation = Quaternion.Euler( new Vector3( 0, 180, 0 ) );
			}
			springInterpolator.TargetRot = new Vector3( 0, 180, 0 );
		} else if (windAmount <0 ) {
			if (GetComponent<RectTransform>().localScale == Vector3.zero) {
				windIcon.transform.localRotation = Quaternion.Euler( Vector3.zero );
			}
			springInterpolator.TargetRot = Vector3.zero;
		}
	}


	void FixedUpdate() {
		// The value moves 0.1 per fixed step and is clamped at the target; for example, going from
		// 0 to 0.25 gives 0.1, 0.2, then 0.25.
		if (targetWind > currentWind) {
			currentWind += 0.1f;
			if (currentWind > targetWind) {
				currentWind = targetWind;
			}
		} else if (targetWind < currentWind) {
			currentWind -= 0.1f;
			if (currentWind < targetWind) {
				currentWind = targetWind;
			}
		}
		// The sign is shown by the icon, so only the size is printed; a wind of -3 shows as "3.0".
		windText.text = Mathf.Abs(currentWind).ToString( "#0.0" );
	}

}
