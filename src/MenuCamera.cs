/*
 * Positions the main-menu camera and scene for the screen shape, and drives camera moves through
 * SpringInterpolator targets. Awake offsets several objects in proportion to how far the aspect
 * ratio is from 0.6. The animation methods set spring strengths and target poses on this camera
 * and on target, which the SpringInterpolator components then act on.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour
{
    public GameObject target;
    public GameObject title;
    public GameObject backgroundPlane;

    public RectTransform mainMenuRect;
	// Use this for initialization
	void Awake () {
        // The layout offset is zero at a width:height ratio of 0.6. For example, 1920x1080 gives
        // 1.778 − 0.6 ≈ 1.18, and 1080x1920 gives 0.5625 − 0.6 ≈ −0.04, so portrait screens barely
        // shift.
        float t = (float)Screen.width / Screen.height - 0.6f;

        // At t ≈ 1.18, the target moves about 27 units toward negative x.
        target.transform.localPosition = target.transform.position - new Vector3(23f * t, 0, 0);
        title.transform.localPosition = title.transform.localPosition + new Vector3(0, -15.5f * t, -30.5f * t);
        // Reduces the menu height by 900·t, so at t ≈ 1.18 it becomes about 1060 units shorter.
        mainMenuRect.sizeDelta = new Vector2(mainMenuRect.rect.size.x, mainMenuRect.rect.size.y - 900 * t);
        // Shrinks the x and z scale by 80·t and moves the plane by 200·t along x; the y scale is
        // forced to 1.
        backgroundPlane.transform.localScale = new Vector3(backgroundPlane.transform.localScale.x - 80 * t, 1, backgroundPlane.transform.localScale.z - 80 * t);
        backgroundPlane.transform.localPosition = new Vector3(backgroundPlane.transform.localPosition.x + 200 * t, backgroundPlane.transform.localPosition.y, backgroundPlane.transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void LaunchCameraAnimation()
    {
        // Uses the same pose as ZoomInAnimation, but with a strength of 0.05 instead of 2, and it
        // leaves the target object untouched.
        GetComponent<SpringInterpolator>().SpringStrength = 0.05f;
        GetComponent<SpringInterpolator>().TargetPos = new Vector3(52.34f, -10.72f, -200.72f);
        GetComponent<SpringInterpolator>().TargetRot = new Vector3(0, 3.92f, 0);
    }

    public void ZoomOutAnimation(bool animated = true)
    {
        Vector3 cameraPos = new Vector3(-10.3f, 6.3f, -240.6f);
        Vector3 cameraRot = new Vector3(0, 5.3f, 5f);
        Vector3 targetRot = new Vector3(0, 117, 2.55f);

        // With animated false, the transforms are written directly and no spring targets are set.
        if (animated)
        {
            GetComponent<SpringInterpolator>().SpringStrength = 2.5f;
            GetComponent<SpringInterpolator>().TargetPos = cameraPos;
            GetComponent<SpringInterpolator>().TargetRot = cameraRot;
            target.GetComponent<SpringInterpolator>().SpringStrength = 4.5f;
            target.GetComponent<SpringInterpolator>().TargetRot = targetRot;
        }
        else
        {
            gameObject.transform.localPosition = cameraPos;
            gameObject.transform.localEulerAngles = cameraRot;
            target.transform.localEulerAngles = targetRot;
        }
    }

    public void ZoomInAnimation()
    {
        GetComponent<SpringInterpolator>().SpringStrength = 2;
        GetComponent<SpringInterpolator>().TargetPos = new Vector3(52.34f, -10.72f, -200.72f);
        GetComponent<SpringInterpolator>().TargetRot = new Vector3(0, 3.92f, 0);
        target.GetComponent<SpringInterpolator>().SpringStrength = 4;
        target.GetComponent<SpringInterpolator>().TargetRot = new Vector3(0, 130.8f, 2.55f);
    }
}
