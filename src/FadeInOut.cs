/*
 * Fades the alpha of the first found Renderer material, Image or Text on this object toward a
 * target at speed units per second, so speed 1 takes one second from 1 to 0. FadeIn and FadeOut
 * read the alpha currently shown and set the target; Update steps toward it each frame, and a fade
 * that reaches zero deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour {
	public float InitialAlpha = 1.0f;
	/// <summary>
	/// Alpha change per second in either direction.
	/// </summary>
	public float speed = 1.0f;
	private float alphaTarget;
	private float alpha;

	void Awake () 
	{
		alpha = InitialAlpha;
		alphaTarget = InitialAlpha;
		UpdateAlpha (alpha);
	}
	
	void Update () 
	{	
		// Exact equality holds once the target is reached, because both directions clamp to it.
		if (alpha == alphaTarget) {
			return;
		}
		// Alpha moves down or up to the target; the object is deactivated when alpha reaches
		// zero, which stops Update.
		if (alpha > alphaTarget) {
			alpha -= Time.deltaTime * speed;
			if (alpha < alphaTarget)
				alpha = alphaTarget;
			// Only a target of exactly zero ends with deactivation; a fade down to any other value
			// leaves the object active.
			if (alpha == 0.0f) {
				gameObject.SetActive(false);
			}
		}
		if (alpha < alphaTarget) {
			alpha += Time.deltaTime * speed;
			if (alpha > alphaTarget)
				alpha = alphaTarget;
		}
		UpdateAlpha (alpha);
	}

	void UpdateAlpha(float value)
	{
		// Only the first component found in the order Renderer, Image, Text is faded.
		if (GetComponent<Renderer> () != null) {
			// Renderer.material gives this renderer its own material instance, so objects sharing
			// the material are not faded with it.
			Material myMaterial = GetComponent<Renderer> ().material;
			var l_color = myMaterial.color;
			var l_newColor = new Color (l_color.r, l_color.g, l_color.b, value);
			myMaterial.SetColor ("_Color", l_newColor);
		} else if (GetComponent<Image> () != null) {
			var image = GetComponent<Image> ();
			var l_color = image.color;
			var l_newColor = new Color (l_color.r, l_color.g, l_color.b, value);
			image.color = l_newColor;
		}
		else if (GetComponent<Text> () != null) {
			var text = GetComponent<Text> ();
			var l_color = text.color;
			var l_newColor = new Color (l_color.r, l_color.g, l_color.b, value);
			text.color = l_newColor;
		}
	}
	/// <summary>
	/// targetAlpha defaults to fully opaque, and the fade starts from the alpha currently shown.
	/// </summary>
	public void FadeIn(float targetAlpha = 1.0f)
	{
		{
			// Activation is needed because a finished fade-out leaves the object inactive. An
			// object never active before wakes here, and Awake sets its initial alpha first.
			gameObject.SetActive (true);
			if (GetComponent<Renderer> () != null) {
				Material myMaterial = GetComponent<Renderer> ().material;
				alpha = myMaterial.color.a;
			} else if (GetComponent<Image> () != null) {
				var l_image = GetComponent<Image> ();
				alpha = l_image.color.a;
			}
			else if (GetComponent<Text> () != null) {
				var l_text = GetComponent<Text> ();
				alpha = l_text.color.a;
			}
			alphaTarget = targetAlpha;	
		}
	}

	public void FadeOut()
	{
		if (GetComponent<Renderer> () != null) {
			Material myMaterial = GetComponent<Renderer> ().material;
			alpha = myMaterial.color.a;
		} else if (GetComponent<Image> () != null) {
			var l_image = GetComponent<Image> ();
			alpha = l_image.color.a;
		}
		else if (GetComponent<Text> () != null) {
			var l_text = GetComponent<Text> ();
			alpha = l_text.color.a;
		}
		alphaTarget = 0.0f;	

	}
}
