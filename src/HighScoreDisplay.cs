/*
 * Shows a trophy and a title when Game reports a new high score, and removes them when play
 * continues. The trophy grows from zero size through its SpringInterpolator while the title fades
 * in. On continue the trophy shrinks and the title fades, and after 1 s both are disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreDisplay : MonoBehaviour {
	public GameObject throphyIcon;
	public GameObject title;
	
	// Use this for initialization
	void Start () {
		Game.OnFinalScoreReceived += HandleOnFinalScoreReceived;
		GameMenu.OnContinueGame += HandleOnContinueGame;
		throphyIcon.GetComponent<Image>().enabled = false;
		title.GetComponent<Text>().enabled = false;
	}

	void OnDestroy() {
		Game.OnFinalScoreReceived -= HandleOnFinalScoreReceived;
		GameMenu.OnContinueGame -= HandleOnContinueGame;
	}

	void HandleOnContinueGame ()
	{
		if(gameObject.activeSelf) {
			SpringInterpolator si = throphyIcon.GetComponent<SpringInterpolator>();
			si.DampingFactor = 0.1f;
			si.SpringStrength = 6.5f;
			si.TargetSize = new Vector2(0, 0);
			title.GetComponent<FadeInOut>().FadeOut();
			Invoke ("HideHighScore", 1.0f);
		}
	}

	void HideHighScore() {
		throphyIcon.GetComponent<Image>().enabled = false;
		title.GetComponent<Text>().enabled = false;
	}
	
	void HandleOnFinalScoreReceived (int finalScore, int stars, bool isHighScore)
	{
		if(isHighScore) {
			throphyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(0,0);
			SpringInterpolator si = throphyIcon.GetComponent<SpringInterpolator>();
			// The very low damping makes the trophy overshoot and bounce as it grows to 50 by 50.
			si.DampingFactor = 0.0001f;
			si.SpringStrength = 5.5f;
			si.TargetSize = new Vector2(50, 50);
			throphyIcon.GetComponent<Image>().enabled = true;
			// Alpha starts at 0 so the fade-in begins from invisible.
			title.GetComponent<Text>().color = new Color(1, 1, 1, 0);
			title.GetComponent<Text>().enabled = true;
			title.GetComponent<FadeInOut>().FadeIn(1f);
			GetComponent<AudioSource>().Play ();
		}
	}
}
