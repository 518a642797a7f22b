/*
 * Advances a single float value and its velocity through time with fourth-order Runge–Kutta steps.
 * The acceleration comes from a caller-supplied delegate, and velocity is damped after each step.
 * Callers set Accelerate, then call Integrate once per time step and read Value and Velocity.
 */
using UnityEngine;


public class Integrator
{
    /// <summary>
    /// Receives the trial position, velocity and time, and returns the acceleration at that point.
    /// </summary>
    public delegate float AccelerateFunc(float value, float velocity, float time);

    /// <summary>
    /// Rate of change of the state: dx is the rate of change of the value (a velocity), and dv is
    /// the rate of change of velocity (an acceleration).
    /// </summary>
    public struct Derivative
    {
        public float dx;
        public float dv;

        public Derivative(float x, float v)
        {
            dx = x;
            dv = v;
        }
    }

    float m_value;
    float m_velocity;
    float m_dampingFactor;
    /// <summary>
    /// Elapsed time, advanced by Integrate and passed to Accelerate as t.
    /// </summary>
    float m_time;

    public AccelerateFunc Accelerate { get; set; }

    public float Value { get { return m_value; } set { m_value = value; } }
    public float Velocity { get { return m_velocity; } set { m_velocity = value; } }
    public float DampingFactor { get { return m_dampingFactor; } set { m_dampingFactor = value; } }

    public Integrator(float dampingFactor)
    {
        m_dampingFactor = dampingFactor;
        reset();
    }

    /// <summary>
    /// Clears the motion state and the clock, but keeps DampingFactor and Accelerate.
    /// </summary>
    public void reset()
    {
        m_value = 0;
        m_velocity = 0;
        m_time = 0;
    }

    public void Integrate(float timeDelta)
    {
        Derivative a, b, c, d;

        // The four samples are one at the start, two at the midpoint (each using the slope from
        // the sample before it), and one at the end of the step.
        a = Evaluate(m_time, 0, new Derivative(0, 0));
        b = Evaluate(m_time + timeDelta * 0.5f, timeDelta * 0.5f, a);
        c = Evaluate(m_time + timeDelta * 0.5f, timeDelta * 0.5f, b);
        d = Evaluate(m_time + timeDelta, timeDelta, c);

        // Weights the samples 1:2:2:1 and divides by 6, so the midpoint slopes count double.
        float dxdt = 1.0f / 6.0f * (a.dx + 2.0f * (b.dx + c.dx) + d.dx);
        float dvdt = 1.0f / 6.0f * (a.dv + 2.0f * (b.dv + c.dv) + d.dv);

        m_value = m_value + dxdt * timeDelta;
        m_velocity = m_velocity + dvdt * timeDelta;
        // Damping scales with the step length: a factor of 0.5 halves velocity over 1 time unit
        // and scales it by about 0.707 over 0.5. A factor of 1 leaves velocity unchanged.
        m_velocity *= Mathf.Pow(m_dampingFactor, timeDelta);

        m_time += timeDelta;
    }

    /// <summary>
    /// Projects the stored state dt along slope d without changing it, and returns the derivative
    /// at that trial point.
    /// </summary>
    Derivative Evaluate(float t, float dt, Derivative d)
    {
        float x = m_value + d.dx * dt;
        float v = m_velocity + d.dv * dt;

        Derivative result;
        result.dx = v;
        if (Accelerate != null)
            result.dv = Accelerate(x, v, t);
        else
            result.dv = 0;

        return result;
    }
}
