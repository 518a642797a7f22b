/*
 * Captures the screen into a texture after this camera renders, then raises OnScreenShotReady.
 * RequestScreenShot enables the camera, sets a flag and swaps two optional objects so the capture
 * shows the intended content. OnPostRender consumes the flag once, replaces ShareScreenShot,
 * restores the objects and notifies subscribers.
 */
using UnityEngine;

public class ScreenshotCamera : MonoBehaviour
{
    public delegate void ScreenShotReadyHandler();
    public static event ScreenShotReadyHandler OnScreenShotReady;

    bool requestedUpdateForShareScreenshot = false;
    /// <summary>
    /// Holds the latest capture; each new capture destroys the previous texture, so readers should
    /// not keep references to an old one.
    /// </summary>
    public Texture2D ShareScreenShot = null;

    public GameObject HideThisObject = null;
    public GameObject ShowThisObject = null;

    // Use this for initialization
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RequestScreenShot()
    {
        // The camera object must be active for OnPostRender to run.
        gameObject.SetActive(true);
        requestedUpdateForShareScreenshot = true;
        if (HideThisObject != null)
        {
            HideThisObject.SetActive(false);
        }
        if (ShowThisObject != null)
        {
            ShowThisObject.SetActive(true);
        }
    }

    void OnPostRender()
    {
        // Only take screenshots if really requested and not running in Unity Editor
        if (requestedUpdateForShareScreenshot && !Application.isEditor)
        {
            // Cleared first, so each request produces a single capture.
            requestedUpdateForShareScreenshot = false;
            {
                // The previous screenshot's texture is released before the new one is made.
                if (ShareScreenShot != null)
                {
                    Destroy(ShareScreenShot);
                }
                // Sized to the full screen in RGB24 with mipmaps; the final true in ReadPixels
                // recalculates them.
                ShareScreenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
                
                Rect rect = new Rect(0, 0, Screen.width, Screen.height);
                ShareScreenShot.ReadPixels(rect, 0, 0, true);
            }

            if (OnScreenShotReady != null)
            {
                if (HideThisObject != null)
                {
                    HideThisObject.SetActive(true);
                }
                if (ShowThisObject != null)
                {
                    ShowThisObject.SetActive(false);
                }

                OnScreenShotReady();
            }
        }
    }
}
