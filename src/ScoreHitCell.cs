using UnityEngine;
using UnityEngine.UI;

public class ScoreHitCell : MonoBehaviour
{

    public Text scoreText;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetScore(int score)
    {
        scoreText.text = score.ToString();
    }

    /// <summary>
    /// Empties the text; other components on the cell are left as they are.
    /// </summary>
    public void Reset()
    {
        scoreText.text = string.Empty;
    }
}
