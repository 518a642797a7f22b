/*
 * Flashes each reported hit score as text, including the 0 from ground hits: the text is made
 * fully opaque, then a fade-out starts after 0.3 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		HitRecognizer.OnArrowHitTarget += onArrowHitToTarget;
		Ground.OnArrowHitTarget += onArrowHitToTarget;
		ArrowBehavior.OnArrowHitTarget += onArrowHitToTarget;
	}
	
	void OnDestroy() {
		HitRecognizer.OnArrowHitTarget -= onArrowHitToTarget;
		Ground.OnArrowHitTarget -= onArrowHitToTarget;
		ArrowBehavior.OnArrowHitTarget -= onArrowHitToTarget;
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void onArrowHitToTarget(int score) {
		gameObject.SetActive(true);
		Text text = GetComponent<Text>();
		text.text = score.ToString ();
		Color prevColor = text.color;
		// Only alpha is reset, so the text keeps its own colour.
		text.color = new Color(prevColor.r, prevColor.g, prevColor.b, 1);
		Invoke ("DoFadeOut", 0.3f);
	}
			
	private void DoFadeOut() {
		GetComponent<FadeInOut>().FadeOut();
	}
}
