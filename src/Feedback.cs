/*
 * Shows a warning or positive message with its image, fades both in, starts fading all four out
 * two seconds later and disables them two seconds after that. Each fade goes through the FadeInOut
 * component on the object, and showing one kind disables the other kind's image and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Feedback : MonoBehaviour {

	public Text FeedbackText;
	public GameObject WarningImage;
	public Text PositiveFeedbackText;
	public GameObject PositiveImage;
	/// <summary>
	/// Cleared by each show, so a message shown between DoFadeOut and DoHide stays enabled when the
	/// pending DoHide runs.
	/// </summary>
	private bool hiding;

	void Start () 
	{
	}

	void Update () 
	{	
	}

	public void ShowTooMuchStrength()
	{
		ShowWithText ("Too Much Power!");
	}

	public void ShowNotEnoughStrength()
	{
		ShowWithText ("Not Enough Power!");
	}

	public void ShowCircleNotRound()
	{
		ShowWithText ("Draw Not Round!");
	}

	public void ShowSmoothShot()
	{
		hiding = false;
		WarningImage.GetComponent<Image> ().enabled = false;
		FeedbackText.enabled = false;
		PositiveImage.GetComponent<Image> ().enabled = true;
		PositiveFeedbackText.enabled = true;
		PositiveImage.GetComponent<FadeInOut> ().FadeIn ();
		PositiveFeedbackText.gameObject.GetComponent<FadeInOut> ().FadeIn ();
		Invoke ("DoFadeOut", 2.0f);
	}

	private void ShowWithText(string text)
	{
		hiding = false;
		FeedbackText.text = text;
		WarningImage.GetComponent<Image> ().enabled = true;
		FeedbackText.enabled = true;

		PositiveImage.GetComponent<Image> ().enabled = false;
		PositiveFeedbackText.enabled = false;

		WarningImage.GetComponent<FadeInOut> ().FadeIn ();
		FeedbackText.gameObject.GetComponent<FadeInOut> ().FadeIn ();
		Invoke ("DoFadeOut", 2.0f);
	}

	/// <summary>
	/// Fades out both kinds at once, whichever of them is showing.
	/// </summary>
	private void DoFadeOut()
	{
		hiding = true;
		WarningImage.GetComponent<FadeInOut> ().FadeOut ();
		FeedbackText.gameObject.GetComponent<FadeInOut> ().FadeOut ();
		PositiveImage.GetComponent<FadeInOut> ().FadeOut ();
		PositiveFeedbackText.gameObject.GetComponent<FadeInOut> ().FadeOut ();
		Invoke ("DoHide", 2.0f);
	}

	private void DoHide()
	{
		if (hiding) {
			WarningImage.GetComponent<Image> ().enabled = false;
			FeedbackText.enabled = false;
			PositiveImage.GetComponent<Image> ().enabled = false;
			PositiveFeedbackText.enabled = false;
		}
	}
}
