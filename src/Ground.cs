/*
 * Stops any arrow that lands on the ground and reports it through the static event as a hit worth
 * 0, playing a sound if one is attached.
 */
using UnityEngine;

public class Ground : MonoBehaviour {
	public delegate void ArrowHitHandler(int score);
	public static event ArrowHitHandler OnArrowHitTarget;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
			
	void OnCollisionEnter(Collision collision) {
		Rigidbody arrow = collision.gameObject.GetComponent<Rigidbody>();
		// Making the body kinematic and zeroing both velocities leaves the arrow stuck where it
		// landed.
		arrow.isKinematic = true;
		arrow.velocity = Vector3.zero;
		arrow.angularVelocity = Vector3.zero;
		
		if(OnArrowHitTarget != null) {
			OnArrowHitTarget(0);
		}

		AudioSource audio = gameObject.GetComponent<AudioSource>();
		if(audio != null) {
			audio.Play ();
		}
	}
}
