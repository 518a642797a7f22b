/*
 * Shows a text popup, optionally with a success or fail image, and raises the static PopupClosed
 * event when closed. Show sets the text and images at once, but activating the GameObject waits
 * for the given delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialInstructionsPopup : MonoBehaviour {

	public Text instructionsText;
	public GameObject successImage;
	public GameObject failImage;

	public delegate void PopupClosedHandler();
	public static event PopupClosedHandler PopupClosed;

	public enum SuccessState {
		Default,
		Success,
		Fail
	}

	public void Show( string text, SuccessState successState = SuccessState.Default, float delay = 0 ) {
		instructionsText.text = text;
		// Invoke finds the method by its string name, so renaming DoShow breaks this without a
		// compile error.
		Invoke( "DoShow", delay );

		// The images and text layout change only when both images are assigned.
		if (successImage != null && failImage != null) {
			if (successState == SuccessState.Success) {
				// Moves the text's top edge 70 units down to make room for the result image.
				instructionsText.rectTransform.offsetMax = new Vector2(-10, -70);
				successImage.SetActive( true );
				failImage.SetActive( false );
			} else if (successState == SuccessState.Fail) {
				instructionsText.rectTransform.offsetMax = new Vector2(-10, -70);
				failImage.SetActive( true );
				successImage.SetActive( false );
			} else {
				instructionsText.rectTransform.offsetMax = new Vector2(-10, -10);
				failImage.SetActive( false );
				successImage.SetActive( false );
			}
		}
	}

	void DoShow() {
		gameObject.SetActive( true );
	}

	public void Close() {
		gameObject.SetActive( false );
		// The event is null when nothing is subscribed.
		if (PopupClosed != null) {
			PopupClosed();
		}
	}
}
