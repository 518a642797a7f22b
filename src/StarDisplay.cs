/*
 * Drives the end-of-level panel of three stars. Start subscribes to the final-score event of
 * TutorialGame (when level index 1 is loaded) or of Game, and to the continue event, then hides
 * the panel. The score handler tints and collapses each star and schedules staggered spring
 * pop-ins. The continue handler springs the stars back to zero and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarDisplay : MonoBehaviour {

	public GameObject star1Image;
	public GameObject star2Image;
	public GameObject star3Image;

	public Sprite GrayStar;
	public Sprite Star;

	void Start () 
	{	
		if(Application.loadedLevel == 1)
		{
			TutorialGame.OnFinalScoreReceived += HandleOnFinalScoreReceived;
		}
		else
		{
			Game.OnFinalScoreReceived += HandleOnFinalScoreReceived;	
		}
		GameMenu.OnContinueGame += HandleOnContinueGame;
		
		gameObject.SetActive(false);
		
		// The offset is the aspect ratio minus 0.6, and the panel moves down 300 units per unit of
		// offset. A 1920x1080 screen gives about 1.78, which moves the panel down about 353; a
		// 1080x1920 screen gives -0.0375, which moves it up about 11.
		float screenRatio = Screen.width/(float)Screen.height;
		float screenOffset = screenRatio - 0.6f;
		
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - screenOffset * 300);
	}
	
	private void HandleOnContinueGame()
	{
		star1Image.GetComponent<SpringInterpolator>().SpringStrength = 6;
		star1Image.GetComponent<SpringInterpolator>().TargetSize = Vector2.zero;
		
		star2Image.GetComponent<SpringInterpolator>().SpringStrength = 6;
		star2Image.GetComponent<SpringInterpolator>().TargetSize = Vector2.zero;
		
		star3Image.GetComponent<SpringInterpolator>().SpringStrength = 6;
		star3Image.GetComponent<SpringInterpolator>().TargetSize = Vector2.zero;
		
		// The deactivation waits one second, which gives the shrink springs time to play first.
		Invoke("HideStars", 1);	
	}
	
	void OnDestroy () 
	{
		// The level test repeats the one in Start, so the handler is removed from the same event
		// it was added to.
		if(Application.loadedLevel == 1)
		{
			TutorialGame.OnFinalScoreReceived -= HandleOnFinalScoreReceived;
		}
		else
		{
			Game.OnFinalScoreReceived -= HandleOnFinalScoreReceived;	
		}
		
		GameMenu.OnContinueGame -= HandleOnContinueGame;
	}
	
	/// <summary>
	/// Star n gets the full sprite at full opacity when stars is at least n, and otherwise the gray
	/// sprite at 70% alpha. With stars = 2, the third star is gray; 0 or below grays all three.
	/// </summary>
	void HandleOnFinalScoreReceived (int finalScore, int stars, bool isHighScore)
	{
		if(stars >= 1)
		{
			star1Image.GetComponent<Image>().sprite = Star;
			star1Image.GetComponent<Image>().color = Color.white;
		}
		else
		{
			star1Image.GetComponent<Image>().sprite = GrayStar;
			star1Image.GetComponent<Image>().color = new Color(1,1,1, 0.7f);
		}
		
		if (stars >= 2)
		{
			star2Image.GetComponent<Image>().sprite = Star;
			star2Image.GetComponent<Image>().color = Color.white;
		}
		else
		{
			star2Image.GetComponent<Image>().sprite = GrayStar;
			star2Image.GetComponent<Image>().color = new Color(1,1,1, 0.7f);
		}
		
		if (stars >= 3)
		{
			star3Image.GetComponent<Image>().sprite = Star;
			star3Image.GetComponent<Image>().color = Color.white;
		}
		else
		{
			star3Image.GetComponent<Image>().sprite = GrayStar;
			star3Image.GetComponent<Image>().color = new Color(1,1,1, 0.7f);
		}
		
		// The stars collapse to zero size so that each ShowStar call grows its star from nothing.
		star1Image.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
		star2Image.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
		star3Image.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
		
		Debug.Log("Show Stars");
		// The stars grow in order, 0.05 s apart, and each later one uses a softer spring.
		Invoke("ShowStar1", 0.1f);
		Invoke("ShowStar2", 0.15f);
		Invoke("ShowStar3", 0.2f);
		
		gameObject.SetActive(true);
	}
	
	private void ShowStar1()
	{
		star1Image.GetComponent<SpringInterpolator>().SpringStrength = 3.5f;
		star1Image.GetComponent<SpringInterpolator>().TargetSize = new Vector3(100, 100, 100);
	}
	
	private void ShowStar2()
	{
		star2Image.GetComponent<SpringInterpolator>().SpringStrength = 3;
		star2Image.GetComponent<SpringInterpolator>().TargetSize = new Vector3(100, 100, 100);
	}
	
	private void ShowStar3()
	{
		star3Image.GetComponent<SpringInterpolator>().SpringStrength = 2.5f;
		star3Image.GetComponent<SpringInterpolator>().TargetSize = new Vector3(100, 100, 100);
	}
	
	void HideStars()
	{
		gameObject.SetActive(false);
	}
}
