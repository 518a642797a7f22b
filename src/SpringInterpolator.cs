/*
 * Moves an object toward target position and rotation, and for a RectTransform also size and
 * scale, with a damped spring on each axis. Each axis owns an Integrator whose Accelerate callback
 * is one of the methods at the bottom. Each callback returns SpringStrength times the distance to
 * the target minus DampingFactor times the velocity. Start sets every target to the object's
 * current pose and builds the integrators. Each FixedUpdate copies the transform's current values
 * into the integrators, steps them and writes the results back, so the transform holds the pose
 * between steps.
 */
using UnityEngine;

public class SpringInterpolator : MonoBehaviour
{
    /// <summary>
    /// Passed to each Integrator constructor in Start and also read on every acceleration call, so
    /// changing it after Start alters only the formula term.
    /// </summary>
    public float DampingFactor = 0.01f;
    /// <summary>
    /// With the defaults, a unit offset from the target gives an acceleration of 3, against 0.01
    /// per unit of velocity.
    /// </summary>
    public float SpringStrength = 3.0f;
    private Vector3 m_targetPos;
    /// <summary>
    /// Euler angles in degrees, compared per axis through Mathf.DeltaAngle, so 350 and -10 count as
    /// the same heading.
    /// </summary>
    private Vector3 m_targetRot;
    /// <summary>
    /// These two are read only by the size and scale integrators, which exist only when Start found
    /// a RectTransform; otherwise they stay zero.
    /// </summary>
    private Vector2 m_targetSize;
    private Vector3 m_targetScale;
    /// <summary>
    /// One integrator per animated axis. The size and scale ones stay null unless Start found a
    /// RectTransform, and FixedUpdate uses them only in its RectTransform branch.
    /// </summary>
    private Integrator m_xValue;
    private Integrator m_yValue;
    private Integrator m_zValue;
    private Integrator m_xRotValue;
    private Integrator m_yRotValue;
    private Integrator m_zRotValue;
    private Integrator m_xSizeValue;
    private Integrator m_ySizeValue;
    private Integrator m_xScaleValue;
    private Integrator m_yScaleValue;
    private Integrator m_zScaleValue;

    /// <summary>
    /// Setting a target only stores it; the springs see the new value on the next FixedUpdate,
    /// through the Accelerate callbacks.
    /// </summary>
    public Vector3 TargetPos
    {
        get { return m_targetPos; }
        set { m_targetPos = value; }
    }

    public Vector3 TargetRot
    {
        get { return m_targetRot; }
        set { m_targetRot = value; }
    }

    /// <summary>
    /// Used only on objects with a RectTransform, where it is written to sizeDelta, as TargetScale
    /// is written to localScale.
    /// </summary>
    public Vector2 TargetSize
    {
        get { return m_targetSize; }
        set { m_targetSize = value; }
    }

    public Vector3 TargetScale
    {
        get { return m_targetScale; }
        set { m_targetScale = value; }
    }

	// Use this for initialization
    void Start()
    {
        // FixedUpdate writes anchoredPosition3D back for RectTransforms, so the position target
        // must be in that same space.
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        if( rect != null )
        {
            m_targetPos = rect.anchoredPosition3D;
            m_targetSize = rect.sizeDelta;
            m_targetScale = rect.localScale;
        }
        else
        {
            // Plain transforms spring only position and rotation, so the size and scale targets
            // are left at zero.
            m_targetPos = transform.localPosition;
        }
        m_targetRot = new Vector3( transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z );

        // Each integrator gets the callback for its own axis; none of the callbacks reads its time
        // argument.
        m_xValue = new Integrator( DampingFactor );
        m_xValue.Accelerate = this.AccelerateX;

        m_yValue = new Integrator( DampingFactor );
        m_yValue.Accelerate = this.AccelerateY;

        m_zValue = new Integrator( DampingFactor );
        m_zValue.Accelerate = this.AccelerateZ;

        m_xRotValue = new Integrator( DampingFactor );
        m_xRotValue.Accelerate = this.AccelerateRotX;

        m_yRotValue = new Integrator( DampingFactor );
        m_yRotValue.Accelerate = this.AccelerateRotY;

        m_zRotValue = new Integrator( DampingFactor );
        m_zRotValue.Accelerate = this.AccelerateRotZ;

        if (rect != null)
        {
            m_xSizeValue = new Integrator(DampingFactor);
            m_xSizeValue.Accelerate = this.AccelerateSizeX;

            m_ySizeValue = new Integrator(DampingFactor);
            m_ySizeValue.Accelerate = this.AccelerateSizeY;

            m_xSizeValue.Value = rect.sizeDelta.x;
            m_ySizeValue.Value = rect.sizeDelta.y;

            m_xScaleValue = new Integrator(DampingFactor);
            m_xScaleValue.Accelerate = this.AccelerateScaleX;

            m_yScaleValue = new Integrator(DampingFactor);
            m_yScaleValue.Accelerate = this.AccelerateScaleY;

            m_zScaleValue = new Integrator(DampingFactor);
            m_zScaleValue.Accelerate = this.AccelerateScaleZ;

            m_xScaleValue.Value = rect.localScale.x;
            m_yScaleValue.Value = rect.localScale.y;
            m_zScaleValue.Value = rect.localScale.z;
        }
        // These seeds come from localPosition even for RectTransforms, but FixedUpdate reassigns
        // Value from anchoredPosition3D before every step.
        m_xValue.Value = transform.localPosition.x;
        m_yValue.Value = transform.localPosition.y;
        m_zValue.Value = transform.localPosition.z;
        m_xRotValue.Value = transform.localRotation.eulerAngles.x;
        m_yRotValue.Value = transform.localRotation.eulerAngles.y;
        m_zRotValue.Value = transform.localRotation.eulerAngles.z;
    }
	
	void FixedUpdate()
    {
        // Looked up on every step. This branch must match Start's, because the size and scale
        // integrators exist only if Start found a RectTransform.
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        if( rect != null )
        {
            // Reassigning Value from the transform before Integrate means edits made to the
            // transform elsewhere between steps become the spring's new starting point.
            m_xValue.Value = rect.anchoredPosition3D.x;
            // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so with the default 0.02 s
            // each call passes a step of 0.2.
            m_xValue.Integrate( Time.deltaTime * 10.0f );
            m_yValue.Value = rect.anchoredPosition3D.y;
            m_yValue.Integrate( Time.deltaTime * 10.0f );
            m_zValue.Value = rect.anchoredPosition3D.z;
            m_zValue.Integrate( Time.deltaTime * 10.0f );
            m_xRotValue.Value = rect.localRotation.eulerAngles.x;
            m_xRotValue.Integrate( Time.deltaTime * 10.0f );
            m_yRotValue.Value = rect.localRotation.eulerAngles.y;
            m_yRotValue.Integrate( Time.deltaTime * 10.0f );
            m_zRotValue.Value = rect.localRotation.eulerAngles.z;
            m_zRotValue.Integrate( Time.deltaTime * 10.0f );

            m_xSizeValue.Value = rect.sizeDelta.x;
            m_xSizeValue.Integrate( Time.deltaTime * 10.0f );
            m_ySizeValue.Value = rect.sizeDelta.y;
            m_ySizeValue.Integrate( Time.deltaTime * 10.0f );

            m_xScaleValue.Value = rect.localScale.x;
            m_xScaleValue.Integrate( Time.deltaTime * 10.0f );
            m_yScaleValue.Value = rect.localScale.y;
            m_yScaleValue.Integrate( Time.deltaTime * 10.0f );
            m_zScaleValue.Value = rect.localScale.z;
            m_zScaleValue.Integrate( Time.deltaTime * 10.0f );

            // Position, size and scale are written back together, after every axis has stepped.
            rect.anchoredPosition3D = new Vector3( m_xValue.Value, m_yValue.Value, m_zValue.Value );
            rect.sizeDelta = new Vector2(m_xSizeValue.Value, m_ySizeValue.Value);
            rect.localScale = new Vector3(m_xScaleValue.Value, m_yScaleValue.Value, m_zScaleValue.Value);
        }
        else
        {
            m_xValue.Value = transform.localPosition.x;
            m_xValue.Integrate( Time.deltaTime * 10.0f );
            m_yValue.Value = transform.localPosition.y;
            m_yValue.Integrate( Time.deltaTime * 10.0f );
            m_zValue.Value = transform.localPosition.z;
            m_zValue.Integrate( Time.deltaTime * 10.0f );
            m_xRotValue.Value = transform.localRotation.eulerAngles.x;
            m_xRotValue.Integrate( Time.deltaTime * 10.0f );
            m_yRotValue.Value = transform.localRotation.eulerAngles.y;
            m_yRotValue.Integrate( Time.deltaTime * 10.0f );
            m_zRotValue.Value = transform.localRotation.eulerAngles.z;
            m_zRotValue.Integrate( Time.deltaTime * 10.0f );

            // Only position is written here; rotation is written below for both branches.
            transform.localPosition = new Vector3( m_xValue.Value, m_yValue.Value, m_zValue.Value );
        }
        // The angles are in degrees as eulerAngles returns them, 0 to 360, and spring toward
        // TargetRot the shorter way round the circle.
        transform.localRotation = Quaternion.Euler( new Vector3(m_xRotValue.Value, m_yRotValue.Value, m_zRotValue.Value) );
    }

    float AccelerateX(float value, float velocity, float time )
    {
        // Example: target 10, value 4, velocity 2 gives 3 * 6 - 0.01 * 2 = 17.98.
        return SpringStrength * (m_targetPos.x - value) - DampingFactor * velocity;
    }

    float AccelerateY(float value, float velocity, float time )
    {
        return SpringStrength * (m_targetPos.y - value) - DampingFactor * velocity;
    }

    float AccelerateZ(float value, float velocity, float time )
    {
        return SpringStrength * (m_targetPos.z - value) - DampingFactor * velocity;
    }

    float AccelerateRotX(float value, float velocity, float time)
    {
        // Example: value 350 and target 10 give a DeltaAngle of 20, so the acceleration is 60
        // minus the damping term, instead of pulling back through 340 degrees.
        return SpringStrength * Mathf.DeltaAngle(value, m_targetRot.x) - DampingFactor * velocity;
    }

    float AccelerateRotY(float value, float velocity, float time)
    {
        return SpringStrength * Mathf.DeltaAngle(value, m_targetRot.y) - DampingFactor * velocity;
    }

    float AccelerateRotZ(float value, float velocity, float time)
    {
        return SpringStrength * Mathf.DeltaAngle(value, m_targetRot.z) - DampingFactor * velocity;
    }
        
    /// <summary>
    /// Same form as the position callbacks, applied to the sizeDelta components.
    /// </summary>
    float AccelerateSizeX(float value, float velocity, float time)
    {
        return SpringStrength * (m_targetSize.x - value) - DampingFactor * velocity;
    }

    float AccelerateSizeY(float value, float velocity, float time)
    {
        return SpringStrength * (m_targetSize.y - value) - DampingFactor * velocity;
    }
        
    /// <summary>
    /// Same form again, for localScale; a target scale of zero would shrink the object to nothing.
    /// </summary>
    float AccelerateScaleX(float value, float velocity, float time)
    {
        return SpringStrength * (m_targetScale.x - value) - DampingFactor * velocity;
    }

    float AccelerateScaleY(float value, float velocity, float time)
    {
        return SpringStrength * (m_targetScale.y - value) - DampingFactor * velocity;
    }

    float AccelerateScaleZ(float value, float velocity, float time)
    {
        return SpringStrength * (m_targetScale.z - value) - DampingFactor * velocity;
    }
}
