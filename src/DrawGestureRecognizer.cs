/*
 * Recognizes a circle drawn with one finger and turns it into a shot. Touch down, move and up
 * calls feed positions into a stored stroke; while drawing, each move re-estimates the circle's
 * centre from the stroke's extreme points and measures the angle swept around it, raising static
 * progress events. Once a full turn is swept and the finger pauses, the recognizer switches to
 * aiming, where dragging shifts the whole stroke and its centre. Touch up fires the shot event
 * with centre, width-based strength and roundness quality, or fires the static fail event, which
 * cancels every live recognizer until its next touch down.
 */
using System;
using System.Collections;
using UnityEngine;

public class DrawGestureRecognizer
{
	// Events
	public delegate void DrawBeganHandler();
	public static event DrawBeganHandler DrawBegan;

	public delegate void DrawProgressHandler(float drawProgress, Vector2? aimPoint, float raiseProgress, float penaltyRatio);
	public static event DrawProgressHandler DrawProgressed;

	public delegate void DrawPhaseCompletedHandler(float strength);
	public static event DrawPhaseCompletedHandler DrawCompleted;

	public delegate void ShootGestureHandler(Vector2 aimPoint, float strenght, float quality, bool wasSmooth);
	public static event ShootGestureHandler ShootGestureRecognized;

	public delegate void DrawFailedHandler();
	public static event DrawFailedHandler DrawFailed;
	/// <summary>
	/// Raises DrawFailed for all subscribers, so every recognizer whose constructor subscribed is
	/// reset and cancelled, not just one.
	/// </summary>
	public static void ForceFail()
	{
		if (DrawFailed != null)
			DrawFailed ();
	}

	/// <summary>
	/// This class is not a MonoBehaviour, so the Gesture that made it calls OnDestroy from its own;
	/// the static subscription made in the constructor stays until this is called.
	/// </summary>
	public void OnDestroy()
	{
		DrawFailed -= onDrawFailed;
	}

	/// <summary>
	/// Moves closer than this to the last stored point are treated as the finger resting, in the
	/// units of the positions passed in.
	/// </summary>
	public float TouchThreshold = 10.0f;
	/// <summary>
	/// Two extreme points closer than this are treated as one, so the later of them yields no
	/// separate edge of the circle.
	/// </summary>
	public float EdgeThreshold = 30.0f;
	/// <summary>
	/// Fraction of the estimated radius a point may stray before it counts against roundness; 0.2
	/// on a radius of 100 allows 80 to 120.
	/// </summary>
	public float ErrorThreshold = 0.2f;
	/// <summary>
	/// Added to the swept fraction, so a sweep of 342 degrees already gives 342/360 + 0.05 = 1.0
	/// progress.
	/// </summary>
	public float RaiseProgressThreshold = 0.05f;

	/// <summary>
	/// Stroke points as boxed Vector2 values; onTouchMove reads the last entry, so onTouchDown must
	/// have run first to store one.
	/// </summary>
	private ArrayList m_pointArray;

	/// <summary>
	/// Draw lasts until a full turn and a pause, Aim while dragging after that, Cancelled after a
	/// fail until the next touch down.
	/// </summary>
	private enum GestureState {
		Draw,
		Aim,
		Cancelled
	};

	// Attributes
	private float m_totalDist;
	/// <summary>
	/// Circumference of a circle as wide as the screen, used to scale the reported stroke length to
	/// 0..1; fixed at construction from Screen.width.
	/// </summary>
	private float m_maxCircumference;
	private Vector2? m_origin;
	private float m_drawProgress;
	/// <summary>
	/// Centre as it stood when aiming began; a later drift beyond TouchThreshold marks the shot as
	/// not smooth.
	/// </summary>
	private Vector2 m_originAfterDraw;
	private bool m_drawIsSmooth = true;
	/// <summary>
	/// Time of the last stored draw point, used to detect the pause that ends drawing.
	/// </summary>
	private float m_lastTimestamp;

	/// <summary>
	/// Previous aim position, null until the first aim move, so that move only records it.
	/// </summary>
	private Vector2? m_lastPoint;
	private float m_gestureTime;
	private GestureState m_state;

	public DrawGestureRecognizer()
	{
		m_pointArray = new ArrayList ();
		m_maxCircumference = Mathf.PI * Screen.width;
		DrawFailed += onDrawFailed;
	}

	/// <summary>
	/// Reached through the static event, so a fail raised by any recognizer or ForceFail cancels
	/// this one too; moves and touch up are then ignored until onTouchDown.
	/// </summary>
	private void onDrawFailed()
	{
		reset ();
		m_state = GestureState.Cancelled;
	}

	/// <summary>
	/// Leaves m_origin and m_state as they are; onTouchDown clears the origin.
	/// </summary>
	public void reset()
	{
		m_lastPoint = null;
		m_totalDist = 0.0f;
		m_drawProgress = 0.0f;
		m_drawIsSmooth = true;
		m_pointArray.Clear ();
	}

	public void onTouchDown(Vector2 pos)
	{
		m_pointArray.Clear ();
		m_pointArray.Add (pos);
		m_totalDist = 0.0f;
		m_drawProgress = 0.0f;
		m_origin = null;
		m_state = GestureState.Draw;
		if (DrawBegan != null) {
			DrawBegan ();
		}
		m_lastPoint = null;
		m_lastTimestamp = Time.time;
	}

	public void onTouchMove(Vector2 pos)
	{
		if (m_state == GestureState.Cancelled)
			return;

		// A move within TouchThreshold of the last stored point is dropped unless it is the pause
		// that ends a finished draw: in Draw state, 0.35 seconds without a stored point after
		// progress reached 1 switches to Aim and reports strength.
		if (Vector2.Distance (pos, (Vector2)m_pointArray [m_pointArray.Count - 1]) < TouchThreshold) {
			if (m_state == GestureState.Draw && Time.time - m_lastTimestamp > 0.35f && m_drawProgress >= 1.0f) {
				m_state = GestureState.Aim;
				// Progress is only set while m_origin has a value, so reaching 1 implies an origin
				// exists here.
				m_originAfterDraw = m_origin.Value;
				if (DrawCompleted != null) {
					DrawCompleted (calculateStrength());
				}
			} 
			else {
				return;
			}
		} else {
			// A real move also ends drawing once progress is 1 and 0.4 seconds passed; the
			// timestamp stops advancing then because the Draw case below no longer stores points.
			if (m_state == GestureState.Draw && m_drawProgress >= 1.0f && Time.time - m_lastTimestamp > 0.4f) {
				m_state = GestureState.Aim;
				m_originAfterDraw = m_origin.Value;
				if (DrawCompleted != null) {
					DrawCompleted (calculateStrength());
				}
			}
		}

		switch (m_state) {
		case GestureState.Draw:	
			// After a full turn the stroke is frozen while waiting for the pause.
			if (m_drawProgress >= 1.0f)
				break;
			m_lastTimestamp = Time.time;
			m_pointArray.Add (pos);
			tryRecognizeOrigin ();
			if (m_pointArray.Count > 1) {
				m_totalDist += Vector2.Distance ((Vector2)m_pointArray [m_pointArray.Count - 2], (Vector2)m_pointArray [m_pointArray.Count - 1]);	
			}
			if (DrawProgressed != null) {
				if (m_origin != null) {
					float riseDist = 0.0f;
					// Sums the angle each step turns around the current origin, redone over the
					// whole stroke because the origin can move between calls.
					for (int i = 1; i < m_pointArray.Count; i++) {	
						Vector2 v0 = (Vector2)m_pointArray [i - 1] - m_origin.Value;
						float r0 = Mathf.Atan2 (v0.y, v0.x) * Mathf.Rad2Deg;
						Vector2 v1 = (Vector2)m_pointArray [i] - m_origin.Value;
						float r1 = Mathf.Atan2 (v1.y, v1.x) * Mathf.Rad2Deg;
						// The smallest of three differences makes a step across the ±180 boundary
						// count as short: from 170 to -170 degrees gives 340, 700 and 20, so 20 is
						// added. Absolute values mean steps in either direction add up.
						riseDist += Mathf.Min (Mathf.Min (Mathf.Abs (r1 - r0), Mathf.Abs (r1 - 360.0f - r0)), Mathf.Abs (360.0f + r1 - r0));
					}
					m_drawProgress = Mathf.Min (1.0f, riseDist / 360.0f + RaiseProgressThreshold);
				}
				// First argument is stroke length over m_maxCircumference, clamped to 1; while no
				// origin is found it passes null and progress keeps its last value.
				DrawProgressed (Mathf.Min (m_totalDist, m_maxCircumference) / m_maxCircumference, m_origin, Mathf.Min (1.0f, m_drawProgress), calculatePenaltyRatio ());

			}
			break;
		case GestureState.Aim:
			// Dragging into the bottom 7.5 percent of the screen while aiming fails the gesture
			// for all recognizers.
			if (pos.y < Screen.height * 0.075f && DrawFailed != null) {
				DrawFailed ();
				return;
			}
			if (m_lastPoint != null) {
				// The whole stroke follows the finger so the circle and its recomputed centre move
				// with the aim.
				Vector2 delta = pos - m_lastPoint.Value;
				for (int i = 0; i < m_pointArray.Count; i++) {
					Vector2 pt = (Vector2)m_pointArray [i];
					pt += delta;
					m_pointArray [i] = pt;
				}
				tryRecognizeOrigin ();
				DrawProgressed (Mathf.Min (m_totalDist, m_maxCircumference) / m_maxCircumference, m_origin.Value, Mathf.Min (1.0f, m_drawProgress), calculatePenaltyRatio ());
				if (Vector2.Distance (m_originAfterDraw, m_origin.Value) > TouchThreshold) {
					m_drawIsSmooth = false;
				}
			}
			m_lastPoint = pos;
			break;
		}

	}

	/// <summary>
	/// A shot needs an origin and progress above 0.93; quality is 1 minus the penalty ratio, so it
	/// can drop to -0.2. Anything else, including a shot with no subscribers, raises DrawFailed.
	/// </summary>
	public void onTouchUp()
	{
		if (m_state == GestureState.Cancelled)
			return;
		if (ShootGestureRecognized != null && m_origin != null && m_drawProgress > 0.93f) {
			ShootGestureRecognized (m_origin.Value, calculateStrength(), 1.0f - calculatePenaltyRatio(), m_drawIsSmooth);
			reset ();
		} else {
			if (DrawFailed != null)
				DrawFailed ();
		}
	}

	/// <summary>
	/// Finds the last-indexed points with the smallest and largest x and y; ties go to the later
	/// point because equality is tested after the min and max update.
	/// </summary>
	public void tryRecognizeOrigin()
	{
		int leftIndex = -1, rightIndex = -1, topIndex = -1, bottomIndex = -1;
		int unknownsCount = 0;
		float minX = Mathf.Infinity, maxX = Mathf.NegativeInfinity, minY = Mathf.Infinity, maxY = Mathf.NegativeInfinity;
		for (int i = 0; i < m_pointArray.Count; i++) {
			Vector2 pt = (Vector2)m_pointArray [i];
			if (pt.x < minX)
				minX = pt.x;
			if (pt.x > maxX)
				maxX = pt.x;
			if (pt.y < minY)
				minY = pt.y;
			if (pt.y > maxY)
				maxY = pt.y;
			if (pt.y == maxY)
				topIndex = i;
			if (pt.y == minY)
				bottomIndex = i;
			if (pt.x == minX)
				leftIndex = i;
			if (pt.x == maxX)
				rightIndex = i;
		}
		// Extremes within EdgeThreshold of an earlier accepted one are dropped, checked in the
		// order left, right, top, bottom; updateOrigin runs only when all four stay distinct, so a
		// stroke whose extremes lie close together leaves the origin as it was.
		if (leftIndex < 0 || leftIndex >= m_pointArray.Count)
			leftIndex = -1;
		else
			unknownsCount++;
		if (rightIndex < 0 || rightIndex >= m_pointArray.Count) 
			rightIndex = -1;
		else 
			if (rightIndex == -1 || Vector2.Distance ((Vector2)m_pointArray [leftIndex], (Vector2)m_pointArray [rightIndex]) > EdgeThreshold) {
				unknownsCount++;
			} else
				rightIndex = -1;

		if (topIndex < 0 || topIndex >= m_pointArray.Count) 
			topIndex = -1;
		else 
			if (leftIndex == -1 || Vector2.Distance ((Vector2)m_pointArray [topIndex], (Vector2)m_pointArray [leftIndex]) > EdgeThreshold) {
				if (rightIndex == -1 || Vector2.Distance ((Vector2)m_pointArray [topIndex], (Vector2)m_pointArray [rightIndex]) > EdgeThreshold) {
					unknownsCount++;	
				} else
					topIndex = -1;
			} else
				topIndex = -1;
		if (bottomIndex < 0 || bottomIndex >= m_pointArray.Count)
			bottomIndex = -1;
		else 
			if (leftIndex == -1 || Vector2.Distance ((Vector2)m_pointArray [bottomIndex], (Vector2)m_pointArray [leftIndex]) > EdgeThreshold) {
				if (rightIndex == -1 || Vector2.Distance ((Vector2)m_pointArray [bottomIndex], (Vector2)m_pointArray [rightIndex]) > EdgeThreshold) {
					if (topIndex == -1 || Vector2.Distance ((Vector2)m_pointArray [bottomIndex], (Vector2)m_pointArray [topIndex]) > EdgeThreshold) {
						unknownsCount++;
					} else
						bottomIndex = -1;
			} else
				bottomIndex = -1;
		} else
			bottomIndex = -1;
		
		if (unknownsCount >= 4)
			updateOrigin (leftIndex, rightIndex, topIndex, bottomIndex);
	}


	/// <summary>
	/// Strength is the stroke's horizontal span over screen width: points from x 200 to 800 on a
	/// 1000-wide screen give 0.6. It is not clamped and is 0 for a single point.
	/// </summary>
	private float calculateStrength()
	{
		float l_minX = Mathf.Infinity, l_maxX = Mathf.NegativeInfinity;
		for (int i = 0; i < m_pointArray.Count; i++) {
			Vector2 pt = (Vector2)m_pointArray [i];
			if (pt.x < l_minX)
				l_minX = pt.x;
			if (pt.x > l_maxX)
				l_maxX = pt.x;
		}
		Debug.Log("MAX:" + l_maxX + " min " +  l_minX + " Screeen width:" + Screen.width);
		return (l_maxX - l_minX) / Screen.width;
	}

	/// <summary>
	/// Builds the centre from the extremes present: one is used as is, two adjacent ones combine
	/// the x of top or bottom with the y of left or right, three average the opposite pair, and
	/// four take the left/right x midpoint and top/bottom y midpoint. Any other mix, such as left
	/// and right alone, leaves m_origin unchanged.
	/// </summary>
	private void updateOrigin(int leftIndex, int rightIndex, int topIndex, int bottomIndex)
	{
		bool left = leftIndex >= 0;
		bool right = rightIndex >= 0;
		bool top = topIndex >= 0;
		bool bottom = bottomIndex >= 0;
		Vector2 leftV = left ? (Vector2)m_pointArray [leftIndex] : new Vector2 ();
		Vector2 rightV = right ? (Vector2)m_pointArray [rightIndex] : new Vector2 ();
		Vector2 topV = top ? (Vector2)m_pointArray [topIndex] : new Vector2 ();
		Vector2 bottomV = bottom ? (Vector2)m_pointArray [bottomIndex] : new Vector2 ();

		if (left && !top && !right && !bottom)
			m_origin = new Vector2 (leftV.x, leftV.y);
		else if (!left && top && !right && !bottom)
			m_origin = new Vector2 (topV.x, topV.y);
		else if (!left && !top && right && !bottom)
			m_origin = new Vector2 (rightV.x, rightV.y);
		else if (!left && !top && !right && bottom)
			m_origin = new Vector2 (bottomV.x, bottomV.y);
		else if (left && top && !right && !bottom)
			m_origin = new Vector2 (topV.x, leftV.y);
		else if (!left && top && right && !bottom)
			m_origin = new Vector2 (topV.x, rightV.y);
		else if (!left && !top && right && bottom)
			m_origin = new Vector2 (bottomV.x, rightV.y);
		else if (left && !top && !right && bottom)
			m_origin = new Vector2 (bottomV.x, leftV.y);
		else if (left && top && right && !bottom)
			m_origin = new Vector2 ((leftV.x + rightV.x) / 2.0f, (leftV.y + rightV.y) / 2.0f);
		else if (!left && top && right && bottom)
			m_origin = new Vector2 ((topV.x + bottomV.x) / 2.0f, (topV.y + bottomV.y) / 2.0f);
		else if (left && !top && right && bottom)
			m_origin = new Vector2 ((leftV.x + rightV.x) / 2.0f, (leftV.y + rightV.y) / 2.0f);
		else if (left && top && !right && bottom)
			m_origin = new Vector2 ((topV.x + bottomV.x) / 2.0f, (topV.y + bottomV.y) / 2.0f);
		else if (left && top && right && bottom)
			m_origin = new Vector2 ((leftV.x + rightV.x) / 2.0f, (topV.y + bottomV.y) / 2.0f);
	}

	/// <summary>
	/// Penalty is the fraction of points off a ring around the bounding box's centre, whose radius
	/// is the mean of half-width and half-height, plus any width beyond 80 percent of the screen.
	/// With 50 points, 10 off the ring and a stroke 90 percent of the screen wide, the result is
	/// 0.2 + 0.1 = 0.3.
	/// </summary>
	private float calculatePenaltyRatio()
	{
		float l_pointsOutOfErrorRangeCnt, widthRatio, widthPenalty;
		float l_minX = Mathf.Infinity, l_maxX = Mathf.NegativeInfinity, l_minY = Mathf.Infinity, l_maxY = Mathf.NegativeInfinity;
		foreach(Vector2 pt in m_pointArray){
			if (pt.x < l_minX)
				l_minX = pt.x;
			if (pt.x > l_maxX)
				l_maxX = pt.x;
			if (pt.y < l_minY)
				l_minY = pt.y;
			if (pt.y > l_maxY)
				l_maxY = pt.y;
		}
		Vector2 l_center = new Vector2 (l_minX + (l_maxX - l_minX) / 2.0f, l_minY + (l_maxY - l_minY) / 2.0f);
		float radius = ((l_maxX - l_minX) / 2.0f + (l_maxY - l_minY) / 2.0f) / 2.0f;
		float radiusErrorMargin = radius * ErrorThreshold;
		l_pointsOutOfErrorRangeCnt = 0;
		foreach (Vector2 pt in m_pointArray) {
			float l_dist = Vector2.Distance (pt, l_center);
			if (l_dist < radius - radiusErrorMargin || l_dist > radius + radiusErrorMargin)
				l_pointsOutOfErrorRangeCnt++;				
		}
		widthRatio = Mathf.Min((l_maxX - l_minX) / Screen.width, 1.0f);
		widthPenalty = widthRatio > 0.8f ? widthRatio - 0.8f : 0.0f;
		return l_pointsOutOfErrorRangeCnt / m_pointArray.Count + widthPenalty;
	}

}
