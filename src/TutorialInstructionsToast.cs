/*
 * Shows a text toast by enabling its Image and Text components, either at once or after a delay,
 * and can hide it again after a timeout. The times are Time.realtimeSinceStartup stamps that
 * Update checks each frame, where 0 means nothing is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialInstructionsToast : MonoBehaviour {

	public Text instructionsText;
	float showTimeStamp = 0;
	float timeoutTimeStamp = 0;
	string newText = string.Empty;

	// Use this for initialization
	public void Start () {
		GetComponent<Image>().enabled = false;
		instructionsText.enabled = false;
	}

	public void Show( string text, float delay = 0 ) {
		if (delay == 0) {
			instructionsText.text = text;
			DoShow();
		} else {
			newText = text;
			// A second delayed Show before this one fires replaces both the text and the time.
			showTimeStamp = Time.realtimeSinceStartup + delay;
		}
	}

	public void ShowWithTimeout( string text, float delay = 0, float timeout = 3 ) {
		Show( text, delay );
		// For example, a call at time 10 with delay 1 and timeout 3 shows the toast at 11 and
		// closes it at 14.
		timeoutTimeStamp = Time.realtimeSinceStartup + delay + timeout;
	}
	
	// Update is called once per frame
	public void Update () {
		if (showTimeStamp > 0 && Time.realtimeSinceStartup > showTimeStamp) {
			instructionsText.text = newText;
			DoShow();
			// Setting the stamp back to 0 makes the show fire only once.
			showTimeStamp = 0;
		}
		if (timeoutTimeStamp > 0 && Time.realtimeSinceStartup > timeoutTimeStamp) {
			Close();
			timeoutTimeStamp = 0;
		}
	}

	void DoShow() {
		GetComponent<Image>().enabled = true;
		instructionsText.enabled = true;
	}

	public void Close() {
		GetComponent<Image>().enabled = false;
		instructionsText.enabled = false;
	}
}
