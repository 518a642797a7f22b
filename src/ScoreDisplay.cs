/*
 * Shows the running score and arrows left. On pause or game over, it fans out a row of per-arrow
 * score cells. Start subscribes to game and menu events and builds scoreSheetSize cells from
 * HitCellTemplate, then hides them. Pause moves the cells apart through their SpringInterpolator
 * targets. Continue pulls them back to zero and hides them after 0.5 seconds. isShowingPauseMenu
 * keeps pause and game over from running twice and cancels a pending hide.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour
{
    public Text totalScoreText;
    public Text arrowsLeftText; 
    public GameObject arrowsLeftCell;
    public GameObject scoreSheet;
    /// <summary>
    /// Sets the number of cells; scores past this count are not shown.
    /// </summary>
    public int scoreSheetSize = 12;

    public GameObject HitCellTemplate;
    ArrayList HitCells;

    bool isShowingPauseMenu = false;
    // Use this for initialization
    void Start()
    {
        Game.OnArrowCountChanged += HandleOnArrowCountChanged;
        Game.OnScoreChanged += HandleOnScoreChanged;
        Game.OnGameOver += HandleOnPauseGame;

        GameMenu.OnPauseGame += HandleOnPauseGame;
        GameMenu.OnContinueGame += HandleOnContinueGame;

        HitCells = new ArrayList();

        for (int i = 0; i < scoreSheetSize; i++)
        {
            GameObject obj = Instantiate(HitCellTemplate, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.SetParent(scoreSheet.transform);
            // Cells take arrowsLeftCell's scale instead of the template's.
            obj.transform.localScale = arrowsLeftCell.transform.localScale;
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<ScoreHitCell>().Reset();
            obj.GetComponent<SpringInterpolator>().SpringStrength = 5.5f;
            HitCells.Add(obj);
        }

        // Invoke looks the method up by its string name, so renaming DeactiveHitcells breaks this
        // call without a compile error.
        Invoke("DeactiveHitcells", 0.5f);
    }

    void HandleOnContinueGame()
    {
        isShowingPauseMenu = false;
        arrowsLeftCell.GetComponent<FadeInOut>().FadeIn(1.0f);
		arrowsLeftText.GetComponent<FadeInOut>().FadeIn(1.0f);

        // Kill hitcell float away
        for (int i = 0; i < HitCells.Count; i++)
        {
            GameObject obj = HitCells[i] as GameObject;
            obj.GetComponent<SpringInterpolator>().TargetPos = Vector3.zero;
        }
        Invoke("DeactiveHitcells", 0.5f);
    }

    void DeactiveHitcells()
    {
        // If a pause begins within the 0.5 second delay, the cells stay visible.
        if (isShowingPauseMenu)
            return;
        for (int i = 0; i < HitCells.Count; i++)
        {
            GameObject obj = HitCells[i] as GameObject;
            obj.SetActive(false);
        }
    }

    void HandleOnPauseGame()
    {
        // Game over and pause share this handler, so the flag keeps the second event from
        // repeating the layout.
        if (!isShowingPauseMenu)
        {
            isShowingPauseMenu = true;
            arrowsLeftCell.GetComponent<FadeInOut>().FadeOut();
            arrowsLeftText.GetComponent<FadeInOut>().FadeOut();

            for (int i = 0; i < HitCells.Count; i++)
            {
                GameObject obj = HitCells[i] as GameObject;

                obj.SetActive(true);

                float x = obj.GetComponent<RectTransform>().rect.width;
                // Each cell i is placed at i·(width + 1), which leaves a 1-unit gap; with a width
                // of 40, cell 3 goes to x = 123.
                obj.GetComponent<SpringInterpolator>().TargetPos = new Vector3(i * x + i, 0, 0);
            }
        }
    }

    void OnDestroy()
    {
        Game.OnArrowCountChanged -= HandleOnArrowCountChanged;
        Game.OnScoreChanged -= HandleOnScoreChanged;
        Game.OnGameOver -= HandleOnPauseGame;

        GameMenu.OnPauseGame -= HandleOnPauseGame;
        GameMenu.OnContinueGame -= HandleOnContinueGame;
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    void HandleOnScoreChanged(int totalScore, ArrayList scores)
    {
        totalScoreText.text = totalScore.ToString();

        for (int i = 0; i < HitCells.Count; i++)
        {
            GameObject obj = HitCells[i] as GameObject;

            if (scores.Count > i)
            {
                // Each element of scores must be a boxed int for this cast to succeed.
                int value = (int)scores[i];
                obj.GetComponent<ScoreHitCell>().SetScore(value);
            }
            else
            {
                // Cells beyond the number of recorded scores are cleared.
                obj.GetComponent<ScoreHitCell>().Reset();
            }
        }
    }

    void HandleOnArrowCountChanged(int arrowsLeft)
    {
        arrowsLeftText.text = arrowsLeft.ToString();
    }

    private void DisplayScoreSheet()
    {
    }
}
