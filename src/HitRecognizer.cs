using UnityEngine;

public class HitRecognizer : MonoBehaviour {
	public delegate void ArrowHitHandler(int score);
	public static event ArrowHitHandler OnArrowHitTarget;

	/// <summary>
	/// Width of each of the ten rings; a hit beyond the tenth scores 0.
	/// </summary>
	public float RingWidth = 0.1f;

	void OnCollisionEnter(Collision collision) {
		Rigidbody arrow = collision.gameObject.GetComponent<Rigidbody>();
		arrow.isKinematic = true;
		arrow.velocity = Vector3.zero;
		arrow.angularVelocity = Vector3.zero;

		// Arrows fly along z, so the distance across the target's face is taken in x and y.
		Vector2 offset = collision.gameObject.transform.position - transform.position;
		int ring = (int)(Vector2.Distance(offset, Vector2.zero) / RingWidth);

		if(OnArrowHitTarget != null) {
			OnArrowHitTarget(ring < 10 ? 10 - ring : 0);
		}
	}
}
