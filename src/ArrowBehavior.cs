/*
 * Runs each physics step of a fired arrow: it pushes the arrow sideways with wind, turns it to
 * face its velocity, and reports score 0 once the arrow falls below y -8 or passes z 290.
 */
using UnityEngine;

public class ArrowBehavior : MonoBehaviour {

	private Vector3 windVector = Vector3.zero;

	public delegate void ArrowHitHandler(int score);
	public static event ArrowHitHandler OnArrowHitTarget;

	// Use this for initialization
	void Start () {
	}
	
	public void SetWind(float wind) {
		// Example: wind 10 gives a force of 0.7 along x on every FixedUpdate.
		windVector = new Vector3 (wind * 0.07f, 0, 0);
	}

	void FixedUpdate () 
	{
		Rigidbody rigidBody = gameObject.GetComponent<Rigidbody>();
		rigidBody.AddForce (windVector);

		if (rigidBody.velocity != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation(rigidBody.velocity);
		}

		if (gameObject.transform.position.y < -8 || gameObject.transform.position.z > 290) {
			if(OnArrowHitTarget != null) {
				OnArrowHitTarget(0);
				// The arrow is deactivated only when OnArrowHitTarget has a listener.
				gameObject.SetActive(false);
			}
		}
	}
}
