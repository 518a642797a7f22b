/*
 * Adds a growing random wobble to the bow's aim while the player holds a finished draw. A
 * completed draw starts an InitialWait timer. After InitialWait seconds, shaking turns on: an
 * EaseOutCirc value over TimeToReachMaximumShake raises the jolt size and moves the gap between
 * jolts from MaximumShakeInterval toward MinimumShakeInterval. Each jolt picks random offsets,
 * adds them to the base aim given to SetOriginalAim, and writes the sums as SpringInterpolator
 * targets. A failed gesture or a recognized shot returns to Idle, clears the offsets and stiffens
 * the springs again.
 */
using UnityEngine;

public class AimShaker : MonoBehaviour
{
	public GameObject m_verticalRotationObject;
	public GameObject m_horizontalRotationObject;

	public float ShakeIntensity = 5.0f;
	public float InitialWait = 1.0f;
	public float MinimumShakeInterval = 1.0f;
	public float MaximumShakeInterval = 1.0f;
	public float TimeToReachMaximumShake = 3.0f;
	public float MaxTime = 8.0f;

	
	private Vector3 m_originalHorizontalRotation;
	private Vector3 m_originalVerticalRotation;

	private Vector3 m_shakeHorizontalRotation;
	private Vector3 m_shakeVerticalRotation;

	private ShakerState m_state;

	private float m_totalTime;
	private float m_timeShaking;
	private float m_timeSinceLastShake;

	/// <summary>
	/// Retargets both springs at once, so any current shake offset stays added on top of the new
	/// base aim.
	/// </summary>
	public void SetOriginalAim(Vector3 horizontalRotation, Vector3 verticalRotation)
	{
		m_originalHorizontalRotation = horizontalRotation;
		m_originalVerticalRotation = verticalRotation;
		updateRotation();
	}

	void Awake()
	{
		DrawGestureRecognizer.DrawCompleted += OnDrawPhaseCompleted;
		DrawGestureRecognizer.DrawFailed += OnGestureFailed;
		DrawGestureRecognizer.ShootGestureRecognized += OnShootGestureRecognized;
		m_state = ShakerState.Idle;
	}

	void OnDestroy()
	{
		DrawGestureRecognizer.DrawCompleted -= OnDrawPhaseCompleted;
		DrawGestureRecognizer.DrawFailed -= OnGestureFailed;
		DrawGestureRecognizer.ShootGestureRecognized -= OnShootGestureRecognized;

	}

	void Update()
	{
		if(m_state != ShakerState.Idle)
		{
			// Timers advance only outside Idle. OnDrawPhaseCompleted zeroes m_totalTime, and
			// activateShake zeroes the other two.
			m_totalTime += Time.deltaTime;
			m_timeSinceLastShake += Time.deltaTime;


			if (m_state == ShakerState.InitialWait && m_totalTime > InitialWait)
			{
				activateShake();
			}

			if (m_state == ShakerState.Active)
			{
				m_timeShaking += Time.deltaTime;
				
				Interpolate.Function ease = Interpolate.Ease(Interpolate.EaseType.EaseOutCirc);
				
				float easeValue = ease(0, 1, m_timeShaking, TimeToReachMaximumShake);
				
				// Example: with MaximumShakeInterval 1, MinimumShakeInterval 0.2 and easeValue
				// 0.5, interval = 1 - 0.5 * 0.8 = 0.6 s. With the defaults, where both are 1, the
				// interval is always 1 s.
				float interval = MaximumShakeInterval - easeValue * (MaximumShakeInterval - MinimumShakeInterval);
				
				if(m_timeSinceLastShake > interval)
				{
					// Each offset lies between -trueShakeIntensity/2 and +trueShakeIntensity/2. At
					// ShakeIntensity 5 and easeValue 0.5 that is -1.25 to 1.25. Horizontal goes on
					// Y and vertical on Z, the same axes as the aim vectors.
					float trueShakeIntensity = ShakeIntensity * easeValue;
					
					m_shakeHorizontalRotation = new Vector3(0, Random.value*trueShakeIntensity - trueShakeIntensity/2.0f,0);
					m_shakeVerticalRotation = new Vector3(0,0, Random.value*trueShakeIntensity - trueShakeIntensity/2.0f);
					updateRotation();
					// The timer resets only when a jolt fires, so jolts come about once per
					// interval.
					m_timeSinceLastShake = 0;
				}
			
			}
		}

	}

	/// <summary>
	/// Every completed draw restarts the wait from zero, even while already shaking. The strength
	/// argument is not used.
	/// </summary>
	void OnDrawPhaseCompleted(float strenght)
	{
		m_state = ShakerState.InitialWait;
		m_totalTime = 0;
	}

	void OnGestureFailed()
	{
		finish ();
	}

	void OnShootGestureRecognized(Vector2 aimPoint, float strenght, float quality, bool wasSmooth)
	{
		finish ();
	}

	/// <summary>
	/// The softer spring strength of 0.5 makes the aim ease toward each jolt.
	/// </summary>
	void activateShake()
	{
		m_state = ShakerState.Active;
		m_verticalRotationObject.GetComponent<SpringInterpolator>().SpringStrength = 0.5f;
		m_horizontalRotationObject.GetComponent<SpringInterpolator>().SpringStrength = 0.5f;
		m_timeSinceLastShake = 0;
		m_timeShaking = 0;

	}

	/// <summary>
	/// Spring strength 3.0 is the firmer setting used outside shaking.
	/// </summary>
	void finish() 
	{
		m_state = ShakerState.Idle;
		m_shakeHorizontalRotation = Vector3.zero;
		m_shakeVerticalRotation = Vector3.zero;
		m_verticalRotationObject.GetComponent<SpringInterpolator>().SpringStrength = 3.0f;
		m_horizontalRotationObject.GetComponent<SpringInterpolator>().SpringStrength = 3.0f;
	}

	void updateRotation()
	{
		m_horizontalRotationObject.GetComponent<SpringInterpolator>().TargetRot = m_originalHorizontalRotation + m_shakeHorizontalRotation;
		m_verticalRotationObject.GetComponent<SpringInterpolator>().TargetRot = m_originalVerticalRotation + m_shakeVerticalRotation;
	}

	private enum ShakerState
	{
		Idle,
		InitialWait,
		Active
	}
}
