/*
 * Feeds mouse or touch input to a DrawGestureRecognizer as a stroke of down, move and up events.
 * The press flags are static, so every instance shares one stroke state. While Active is false or
 * a UI element is selected, input is ignored and any stroke in progress is reset.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;

public class Gesture : MonoBehaviour
{
    private static bool mouseDown = false;
    private static bool touchDown = false;
    private DrawGestureRecognizer mDrawGestureRecognizer;
    
    public static bool Active = true;// whether the gesture is enabled

    public EventSystem eventSystem;
    
    private void Awake()
    {
        mDrawGestureRecognizer = new DrawGestureRecognizer();
        
    }

    private void OnDestroy()
    {
        mDrawGestureRecognizer.OnDestroy();
    }

    private void Update()
    {
        // Cancelling here keeps a stroke from continuing when input becomes allowed again
        // mid-press.
        if(!Active || (eventSystem != null && eventSystem.currentSelectedGameObject != null)) {
            if(mouseDown || touchDown) {
                mouseDown = false;
                touchDown = false;
                mDrawGestureRecognizer.reset();
            }
            return;
        }
        if(Input.GetMouseButtonDown(0) && !mouseDown)
        {
            mDrawGestureRecognizer.onTouchDown(this.getAimTouchPos());
            mouseDown = true;
            // Returning keeps the press frame from also sending a move.
            return;
        }
        else  if (Input.touchCount > 0 && !touchDown && !mouseDown)
		{
            mDrawGestureRecognizer.onTouchDown(this.getAimTouchPos());
            touchDown = true;
            return;
        }
        else if(mouseDown || touchDown)
        {
            mDrawGestureRecognizer.onTouchMove(this.getAimTouchPos());
        }

        // A touch stroke ends when no fingers remain, and a mouse stroke ends on button release.
        if((Input.touchCount == 0 && touchDown) || Input.GetMouseButtonUp(0))
        {
            mouseDown = false;
            touchDown = false;
            mDrawGestureRecognizer.onTouchUp();
        }
    }

	private Vector2 getAimTouchPos() {
		Vector2 touchPos = new Vector2(0,0);

		// Android and iOS use the first touch; other platforms use the mouse position.
		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer) {
			touchPos = Input.touches [0].position;
		}
		else {
			touchPos = Input.mousePosition;
		}
		return touchPos;
    }
}
