/*
 * Stores a sound on/off choice in PlayerPrefs, sets the global AudioListener volume to match, and
 * shows whichever button switches it back. A stored value above zero means muted. Start applies
 * the saved choice when the scene begins.
 */
using UnityEngine;

public class SoundsToggle : MonoBehaviour
{
    public GameObject enableSoundsButton;
    public GameObject disableSoundsbutton;
    static string SFX_PREF_KEY = "SoundsDisabled";

	// Use this for initialization
	void Start ()
	{
        UpdateButtons();

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void DisableSounds()
    {
       
        PlayerPrefs.SetInt(SFX_PREF_KEY, 1);
        UpdateButtons();
    }
    
    public void EnableSounds()
    {
        PlayerPrefs.SetInt(SFX_PREF_KEY, 0);
        UpdateButtons();
    }

    void UpdateButtons()
    {
        bool value = PlayerPrefs.GetInt(SFX_PREF_KEY, 0) > 0 ? true : false;

        if (value)
        {
            // Sets volume directly to 0 or 1, overwriting any other global volume level.
            AudioListener.volume = 0;
            enableSoundsButton.SetActive(true);
            disableSoundsbutton.SetActive(false);
        }
        else
        {
            AudioListener.volume = 1;
            enableSoundsButton.SetActive(false);
            disableSoundsbutton.SetActive(true);
        }
    }
}
