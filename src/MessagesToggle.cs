/*
 * Stores a notifications on/off choice in PlayerPrefs and shows whichever button switches it back.
 * A stored value above zero means disabled. While it is disabled, UpdateButtons cancels every
 * scheduled notification.
 */
using UnityEngine;
using UTNotifications;


public class MessagesToggle : MonoBehaviour
{
    public GameObject enableMessagesButton;
    public GameObject disableMessagesbutton;
    /// <summary>
    /// Public, so other code can read the same PlayerPrefs key.
    /// </summary>
    public static string MESSAGES_PREF_KEY = "MessagesDisabled";

	// Use this for initialization
	void Start ()
	{
        // Runs at start, so cancellation repeats each time this object starts while messages are
        // disabled.
        UpdateButtons();

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void DisableMessages()
    {
       
        PlayerPrefs.SetInt(MESSAGES_PREF_KEY, 1);
        UpdateButtons();
    }
    
    public void EnableMessages()
    {
        PlayerPrefs.SetInt(MESSAGES_PREF_KEY, 0);
        UpdateButtons();
    }

    void UpdateButtons()
    {
        bool value = PlayerPrefs.GetInt(MESSAGES_PREF_KEY, 0) > 0 ? true : false;

        if (value)
        {
            Manager.Instance.CancelAllNotifications();

            enableMessagesButton.SetActive(true);
            disableMessagesbutton.SetActive(false);
        }
        else
        {
            enableMessagesButton.SetActive(false);
            disableMessagesbutton.SetActive(true);
        }
    }
}
