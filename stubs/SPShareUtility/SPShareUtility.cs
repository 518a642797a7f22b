// Stand-in for the device's share sheet: the shared caption, text and picture size are logged.
using UnityEngine;

public static class SPShareUtility
{
	public static void ShareMedia(string caption, string message, Texture2D texture)
	{
		Debug.Log("Share: " + caption + " / " + message + " / picture " + (texture == null ? "none" : texture.width + "x" + texture.height));
	}
}
