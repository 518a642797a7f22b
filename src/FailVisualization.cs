/*
 * Flashes this object's Image on each recognized shot with a peak alpha of 1 minus quality, so a
 * rounder circle gives a fainter flash. Alpha rises at 3 per second; once past the peak the target
 * becomes zero and alpha falls at 0.5 per second, and Hide disables the Image when both are zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailVisualization : MonoBehaviour {
	private float alphaTarget;
	private float alpha;
	void Start () 
	{
		DrawGestureRecognizer.ShootGestureRecognized += OnShootGestureRecognized;
		DrawGestureRecognizer.DrawFailed += OnDrawFailed;
		UpdateAlpha (0.0f);
	}
	
	private void OnDestroy()
	{
		DrawGestureRecognizer.ShootGestureRecognized -= OnShootGestureRecognized;
		DrawGestureRecognizer.DrawFailed -= OnDrawFailed;
	}

	void Update () 
	{	
		if (alpha == 0 && alphaTarget == 0) {
			return;
		}
		if (alpha != alphaTarget && alphaTarget == 0.0f) {
			alpha -= Time.deltaTime * 0.5f;
			if (alpha < alphaTarget)
				alpha = 0.0f;
		}
		if (alpha != alphaTarget && alphaTarget > 0.0f) {
			alpha += Time.deltaTime * 3f;
			// Passing the peak turns the flash into a fade-out: quality 0.7 gives a peak of 0.3,
			// reached in about 0.1 seconds, then about 0.6 seconds to fade.
			if (alpha > alphaTarget)
				alphaTarget = 0f;
		}
		UpdateAlpha (alpha);
	}

	void OnShootGestureRecognized(Vector2 aimPoint, float strenght, float quality, bool wasSmooth)
	{
		alphaTarget = 1.0f - quality;	
		gameObject.GetComponent<Image>().enabled = true;
	}

	void OnDrawFailed()
	{
	}

	void UpdateAlpha(float value)
	{
		var image = GetComponent<Image> ();
		var l_color = image.color;
		var l_newColor = new Color (l_color.r, l_color.g, l_color.b, value);
		image.color = l_newColor;
		// Runs every frame while alpha changes, so Hide calls pile up; those that come while a
		// flash shows leave it.
		Invoke ("Hide", 0.3f);
	}

	void Hide()
	{
		gameObject.GetComponent<Image>().enabled = alpha > 0.0f || alphaTarget > 0.0f;
	}
}
