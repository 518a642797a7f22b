/*
 * Cancel hides this dialog's object; Confirm quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitDialog : MonoBehaviour {

	public ExitDialog()
	{
	}

	public void Cancel()
	{
		gameObject.SetActive (false);
	}

	public void Confirm()
	{
		Application.Quit ();
	}
}
