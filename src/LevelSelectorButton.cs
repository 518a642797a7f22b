/*
 * Sets up a level-select button once, in Unity's Start, from the saved results in the PlayerData
 * singleton: the record text, three star images, and a lock that depends on the previous level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectorButton : MonoBehaviour {
    public Text highscoreText;
    public Image star1Image;
    public Image star2Image;
    public Image star3Image;

    public Sprite Star;
    public Sprite GrayStar;

    public GameObject LockedOverlay;

    public int level = 1;

    private void Start()
    {
        // A high score of zero or less counts as no record, so the text object is hidden instead
        // of showing zero.
        if(Singleton<PlayerData>.Instance.GetHighScore(level) > 0 ) {
            int highscore = Singleton<PlayerData>.Instance.GetHighScore(level);
            highscoreText.text = "Record: " + highscore.ToString() +" / 120";
        }
        else {
            highscoreText.gameObject.SetActive(false);
        }
        

        // Each star image is lit when the star count reaches its position; for example, 2 stars
        // lights stars one and two and leaves the third gray at 70% opacity.
        int stars = Singleton<PlayerData>.Instance.GetStars(level);

        if (stars >= 1) {
            star1Image.sprite = Star;
            star1Image.color = Color.white;
        }
        else {
            star1Image.sprite = GrayStar;
            star1Image.color = new Color(1, 1, 1, 0.7f);
        }

        if (stars >= 2) {
            star2Image.sprite = Star;
            star2Image.color = Color.white;
        }
        else {
            star2Image.sprite = GrayStar;
            star2Image.color = new Color(1, 1, 1, 0.7f);
        }

        if (stars >= 3) {
            star3Image.sprite = Star;
            star3Image.color = Color.white;
        }
        else {
            star3Image.sprite = GrayStar;
            star3Image.color = new Color(1, 1, 1, 0.7f);
        }

        // Level 1 is never locked here. A later level is locked and its button disabled only when
        // the previous level has zero stars.
        if(level > 1 ) {
            int previousLevel = level - 1;

            int previousStars = Singleton<PlayerData>.Instance.GetStars(previousLevel);

            if(previousStars == 0 ) {
                LockedOverlay.SetActive(true);
                this.GetComponent<Button>().interactable = false;
            }
        }
    }
}
