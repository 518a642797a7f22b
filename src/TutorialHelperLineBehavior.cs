/*
 * Tints this object's material from its starting color toward TargetColor as a drawing gesture
 * progresses, and puts the starting color back when the draw fails or a shoot gesture is
 * recognized. Start saves the initial color and subscribes to DrawGestureRecognizer's static
 * events, and OnDestroy unsubscribes so those events stop calling a destroyed object. Alpha always
 * comes from the material's current color, so only RGB changes.
 */
using UnityEngine;

public class TutorialHelperLineBehavior : MonoBehaviour {

	/// <summary>
	/// Line color when no gesture has been detected
	/// </summary>
	Color initialColor;

	/// <summary>
	/// Line target color when gesture has been detected
	/// </summary>
	public Color TargetColor;

	void Start() {
		// Renderer.material returns this renderer's own material instance, so the tint does not
		// spread to other objects sharing the material.
		Material material = GetComponent<Renderer>().material;
		initialColor = new Color( material.color.r, material.color.g, material.color.b, material.color.a );
		DrawGestureRecognizer.DrawProgressed += HandleDrawProgressed;
		DrawGestureRecognizer.DrawFailed += HandleDrawFailed;
		DrawGestureRecognizer.ShootGestureRecognized += HandleShootGestureRecognized;
	}

	void OnDestroy() {
		DrawGestureRecognizer.DrawProgressed -= HandleDrawProgressed;
		DrawGestureRecognizer.DrawFailed -= HandleDrawFailed;
		DrawGestureRecognizer.ShootGestureRecognized -= HandleShootGestureRecognized;
	}

	void HandleShootGestureRecognized( Vector2 aimPoint, float strenght, float quality, bool wasSmooth ) {
		reset();
	}

	void HandleDrawFailed() {
		reset();
	}

	void HandleDrawProgressed( float drawProgress, Vector2? aimPoint, float raiseProgress, float penaltyRatio ) {
		Material material = GetComponent<Renderer>().material;
		var startColor = material.color;
		// Color.Lerp clamps progress to 0..1; for example, a progress of 0.5 gives the color
		// halfway between the initial color and TargetColor.
		var targetColor = Color.Lerp( initialColor, TargetColor, drawProgress );
		material.SetColor( "_Color", new Color( targetColor.r, targetColor.g, targetColor.b, startColor.a ) );
	}

	void reset() {
		Material material = GetComponent<Renderer>().material;
		material.SetColor( "_Color", new Color( initialColor.r, initialColor.g, initialColor.b, material.color.a ) );
	}

}
