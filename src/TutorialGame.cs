/*
 * Runs the archery tutorial as a state machine. Gesture and arrow events from the drawing and hit
 * components arrive in handlers that act only in certain states, and popup closes advance the
 * informational states. SetState runs the entry actions for a state (bow on or off, guideline
 * fade, popup or toast text) and records the new state only afterwards. In the final shooting test
 * it totals scores and tracks misses, then turns them into a star rating, which it saves and
 * broadcasts through OnFinalScoreReceived.
 */
using UnityEngine;

public class TutorialGame : MonoBehaviour {
	
	public TutorialInstructionsPopup Popup;
	public TutorialInstructionsToast Toast;
	public TutorialInstructionsPopup StrengthPopup;
	
	public GameObject CircleSizeInstructions;
	public GameObject CircleQualityInstructions;

	public GameObject HelperLine;
	
	public delegate void GameOverHandler();
	/// <summary>
	/// Raised once the final test is passed; the events are static, so every subscriber has to
	/// remove itself.
	/// </summary>
	public static event GameOverHandler OnGameOver;

	public delegate void FinalScoreHandler(int finalScore, int stars, bool isHighScore);
	/// <summary>
	/// Arguments are the summed final-test score, a star count from 1 to 3, and a high-score flag
	/// that this class always passes as false.
	/// </summary>
	public static event FinalScoreHandler OnFinalScoreReceived;	
	
	private enum TutorialState {
		Welcome, LearnToDraw1, LearnToDraw2, LearnToDrawFailed1, LearnToDrawFailed2, LearnToDrawFailed3, LearnToDrawFeedback, 
		ShootFewArrows, ShootFewArrowsFeedback, OriginInfo, StrenghtInfo, QualityInfo, FinalShootTestBrief, FinalShootTest, FinalShootTestFeedback
	}
	
	private TutorialState state;
	/// <summary>
	/// Counts only hits that scored above zero; it is reset on entering ShootFewArrows and
	/// FinalShootTest, and three such hits end each phase.
	/// </summary>
	private int m_arrowsHit;
	
	/// <summary>
	/// The time at which the bow became fully raised in LearnToDraw1. A shot that lands within 0.7
	/// s of it is treated as rushed.
	/// </summary>
	private float m_drawFinishedTimeStamp;
	
	// For final phase
	private int totalScore;
	/// <summary>
	/// Set by any ground or arrow-behavior hit during FinalShootTest. A zero-score target hit does
	/// not set it.
	/// </summary>
	private bool misses;
	
	void Start () 
	{		
		DrawGestureRecognizer.DrawProgressed += HandleDrawProgressed;
		DrawGestureRecognizer.DrawFailed += HandleDrawFailed;
		DrawGestureRecognizer.DrawCompleted += HandleDrawCompleted;
		Bow.OnArrowShot += HandleOnArrowShot;
		// Both of these hit events count as misses; only HitRecognizer reports a target hit.
		Ground.OnArrowHitTarget += HandleOnArrowMissed;
		ArrowBehavior.OnArrowHitTarget += HandleOnArrowMissed;
		HitRecognizer.OnArrowHitTarget += HandleOnArrowHitTarget;
		
		TutorialInstructionsPopup.PopupClosed += HandlePopupClosed;
		
		SetState(TutorialState.Welcome);
	}
	
	void OnDestroy ()
	{
		DrawGestureRecognizer.DrawProgressed -= HandleDrawProgressed;
		DrawGestureRecognizer.DrawFailed -= HandleDrawFailed;
		DrawGestureRecognizer.DrawCompleted -= HandleDrawCompleted;
		Bow.OnArrowShot -= HandleOnArrowShot;	
		Ground.OnArrowHitTarget -= HandleOnArrowMissed;
		ArrowBehavior.OnArrowHitTarget -= HandleOnArrowMissed;
		HitRecognizer.OnArrowHitTarget -= HandleOnArrowHitTarget;
		
		TutorialInstructionsPopup.PopupClosed -= HandlePopupClosed;
	}
	
	public void Restart()
	{
		SetState(TutorialState.Welcome);
	}
	
	/// <summary>
	/// The state field is assigned only after the entry actions run. Any handler fired
	/// synchronously inside the switch, such as an OnGameOver subscriber, still sees the previous
	/// state.
	/// </summary>
	private void SetState(TutorialState newState)
	{
		switch (newState)
		{		
			case TutorialState.Welcome:
				Bow.Disable();
				Popup.Show("Welcome to archery basics course. Here you'll learn how to draw and shoot the bow.\n\n\nNow, let's try drawing the bow...", TutorialInstructionsPopup.SuccessState.Default, 0f);
			break;
			case TutorialState.LearnToDraw1:
				// The bow is turned on through a 0.1 s Invoke rather than directly.
				Invoke("DoActivateBow", 0.1f);
				HelperLine.GetComponent<FadeInOut>().FadeIn(0.6f);
				Toast.Show("To draw and raise the bow, draw a complete circle along the gray guideline.", 0.4f);
			break;
			case TutorialState.LearnToDraw2:
				HelperLine.GetComponent<FadeInOut>().FadeOut();
				Toast.Show("Now release the finger to shoot!", 0.3f);
			break;
			case TutorialState.LearnToDrawFailed1:
				Bow.Disable();
				HelperLine.GetComponent<FadeInOut>().FadeOut();
				Toast.Close();
				Popup.Show("Draw a complete circle around the target, along the gray guideline.\n\nLet's try again.", TutorialInstructionsPopup.SuccessState.Fail, 0.5f);
			break;
			case TutorialState.LearnToDrawFailed2:
				Bow.Disable();
				HelperLine.GetComponent<FadeInOut>().FadeOut();
				Toast.Close();
				Popup.Show("There's no rush...Hold until the bow is fully raised and the sight is at the target.\n\nLet's try again.", TutorialInstructionsPopup.SuccessState.Fail, 0.5f);
			break;		
			case TutorialState.LearnToDrawFailed3:
				Bow.Disable();
				HelperLine.GetComponent<FadeInOut>().FadeOut();
				Toast.Close();
				Popup.Show("Try to get the sight over the target. You can adjust the aim after the draw is completed.\n\nLet's try again.", TutorialInstructionsPopup.SuccessState.Fail, 0.5f);
			break;		
			case TutorialState.LearnToDrawFeedback:
				Bow.Disable();
				HelperLine.GetComponent<FadeInOut>().FadeOut();
				Toast.Close();
				Popup.Show("Good job!\n\nLet's revisit the controls:\n1. Draw a complete circle around the target\n2. Hold and move to adjust the aim\n3. Release to shoot or cancel by dragging to bottom of the screen.\n\nTry shooting few more arrows...", TutorialInstructionsPopup.SuccessState.Success, 1.1f);
			break;			
			case TutorialState.ShootFewArrows:
				Invoke("DoActivateBow", 0.1f);
				HelperLine.GetComponent<FadeInOut>().FadeIn(0.6f);
				m_arrowsHit = 0;
				Toast.ShowWithTimeout("Shoot a few more arrows. Repeat the same steps you did earlier.", 0.3f, 4.5f);
			break;
			case TutorialState.ShootFewArrowsFeedback:
				Bow.Disable();
				HelperLine.GetComponent<FadeInOut>().FadeOut();
				Popup.Show("Well done!\n\nThere's few things which you need to consider when shooting. Let's recap... ", TutorialInstructionsPopup.SuccessState.Success, 0.6f);
			break;			
			case TutorialState.OriginInfo:
				Popup.Show("The bow rises based on where you draw the circle gesture.\n\nAlways try to perform a smooth draw straight towards the bullseye. This will require some practise.", TutorialInstructionsPopup.SuccessState.Default, 0f);
			break;			
			case TutorialState.StrenghtInfo:
				CircleQualityInstructions.SetActive(false);
				CircleSizeInstructions.SetActive(true);
				StrengthPopup.Show("The bigger the circle is, the more power you gain. Make sure you draw a big enough circle.", TutorialInstructionsPopup.SuccessState.Default, 0f);
			break;				
			case TutorialState.QualityInfo:
				CircleQualityInstructions.SetActive(true);
				CircleSizeInstructions.SetActive(false);
				StrengthPopup.Show("If the circle is not round, the bow will get aligned poorly and the sight can't be trusted.", TutorialInstructionsPopup.SuccessState.Default, 0f);
			break;
			case TutorialState.FinalShootTestBrief:
				Popup.Show("That's it!\n\nLet's remove the guideline and shoot a few more arrows...", TutorialInstructionsPopup.SuccessState.Default, 0f);	
				// Clears the final-test tally here, before FinalShootTest begins.
				misses = false;
				totalScore = 0;
			break;						
			case TutorialState.FinalShootTest:
				Invoke("DoActivateBow", 0.1f);
				m_arrowsHit = 0;
				Toast.ShowWithTimeout("Shoot a few more arrows...", 0.3f, 3f);
			break;
			case TutorialState.FinalShootTestFeedback:
				// The rating is shown after a 0.5 s delay; the achievement unlock, the analytics
				// event and OnGameOver fire immediately.
				Invoke("ShowStars", 0.5f);
				
				Pribetor.CloudOnce.Achievements.licensed_archer.Unlock(null);
				GoogleAnalytics.Client.SendEventHit("Game Events", "Tutorial Finished", Application.loadedLevelName, 1);
			
				Bow.Disable();
			
				if (OnGameOver != null)
				{
					OnGameOver();
				}
			break;
		}

		state = newState;
	}
	
	/// <summary>
	/// The rating is computed, stored and saved only when something is subscribed to
	/// OnFinalScoreReceived.
	/// </summary>
	private void ShowStars()
	{
		if (OnFinalScoreReceived != null)
		{
			int stars;
			
			// Three hits of 8, 7 and 5 with no miss total 20 and earn 3 stars. The same total with
			// a miss earns 2, and so does 17. A total of 15 earns 1.
			if(totalScore >= 20 && !misses)
			{
				stars = 3;		
			}
			else if( totalScore > 15 )
			{
				stars = 2;
			}
			else
			{
				stars = 1;
			}
			
			Singleton<PlayerData>.Instance.SetStars( Application.loadedLevel, stars);
			
			// The disk save follows two seconds after the star count is recorded.
			Invoke ("DelayedSave", 2);
			
			OnFinalScoreReceived(totalScore, stars, false );
		}		
	}
	
	private void DelayedSave()
	{
			Singleton<PlayerData>.Instance.Save(true);
	}
	
	/// <summary>
	/// States not listed here ignore popup closes. Every failure popup returns to LearnToDraw1.
	/// </summary>
	private void HandlePopupClosed()
	{	
		// Transitions on "Got it!" acknowledgement button click
		switch (state)
		{
			case TutorialState.Welcome:
				SetState(TutorialState.LearnToDraw1);
			break;			
			case TutorialState.LearnToDrawFailed1:
				SetState(TutorialState.LearnToDraw1);
			break;		
			case TutorialState.LearnToDrawFailed2:
				SetState(TutorialState.LearnToDraw1);
			break;		
			case TutorialState.LearnToDrawFailed3:
				SetState(TutorialState.LearnToDraw1);
			break;		
			case TutorialState.LearnToDrawFeedback:
				SetState(TutorialState.ShootFewArrows);
			break;			
			case TutorialState.ShootFewArrowsFeedback:
				SetState(TutorialState.OriginInfo);
			break;			
			case TutorialState.OriginInfo:
				SetState(TutorialState.StrenghtInfo);
			break;			
			case TutorialState.StrenghtInfo:
				SetState(TutorialState.QualityInfo);
			break;				
			case TutorialState.QualityInfo:
				SetState(TutorialState.FinalShootTestBrief);
			break;			
			case TutorialState.FinalShootTestBrief:
				SetState(TutorialState.FinalShootTest);
			break;			
		}		
	}
	
	private void HandleDrawProgressed (float drawProgress, Vector2? aimPoint, float raiseProgress, float penaltyRatio)
	{
		switch (state)
		{
			case TutorialState.LearnToDraw1:
				// Reaching full raise moves to LearnToDraw2 here or in HandleDrawCompleted,
				// whichever event comes first. The other then finds the state already changed and
				// does nothing.
				if (raiseProgress == 1f)
				{
					SetState(TutorialState.LearnToDraw2);
					m_drawFinishedTimeStamp = Time.time;
				}
			break;
			case TutorialState.ShootFewArrows:
				if (raiseProgress == 1f)
				{
					HelperLine.GetComponent<FadeInOut>().FadeOut();
				}
			
				// The deformation hint needs both full raise and a penalty ratio above 0.5.
				if (raiseProgress == 1f && penaltyRatio > 0.5f)
				{			
					Toast.ShowWithTimeout("Try to keep the circle gesture round. The aim will get skewed with deformations.", 0, 3f);
				}
			break;
			case TutorialState.FinalShootTest:
				if (raiseProgress == 1f && penaltyRatio > 0.5f)
				{			
					Toast.ShowWithTimeout("Mind the quality of the circle gesture. The shape matters, speed doesn't.", 0, 3f);
				}
			break;
		}
	}
	
	private void HandleDrawCompleted (float strength)
	{
		switch (state)
		{	
			case TutorialState.LearnToDraw1:
				SetState(TutorialState.LearnToDraw2);
				m_drawFinishedTimeStamp = Time.time;
			break;
			case TutorialState.ShootFewArrows:
			// Strength below 0.5 triggers the larger-circle hint; this check runs only in
			// ShootFewArrows.
			if (strength < 0.5f)
				{
					Toast.ShowWithTimeout("Try drawing a larger circle to gain more power.", 0, 3f);
				}
			break;
		}	
	}
	
	private void HandleDrawFailed ()
	{
		switch (state)
		{	
			case TutorialState.LearnToDraw1:
				SetState(TutorialState.LearnToDrawFailed1);
			break;
			case TutorialState.LearnToDraw2:
				SetState(TutorialState.LearnToDrawFailed1);
			break;
		}
	}
	
	private void HandleOnArrowShot (bool wasSmooth)
	{
		switch (state)
		{	
			// A shot before full raise counts as a failed draw.
			case TutorialState.LearnToDraw1:
				SetState(TutorialState.LearnToDrawFailed1);
			break;
			
			case TutorialState.LearnToDraw2:
				// Only the first shot in LearnToDraw2 can fire, because the bow is disabled here
				// until the next state is entered.
				Bow.Disable();
			break;
		}
	}
	
	private void HandleOnArrowMissed (int score)
	{
		switch (state)
		{	
			case TutorialState.LearnToDraw2:
				// A miss within 0.7 s of full raise counts as rushed and goes to
				// LearnToDrawFailed2. A later miss counts as off-target and goes to
				// LearnToDrawFailed3.
				if (Time.time - m_drawFinishedTimeStamp < 0.7f)
				{
					SetState(TutorialState.LearnToDrawFailed2);
				}
				else
				{
					SetState(TutorialState.LearnToDrawFailed3);
				}
			break;
			case TutorialState.ShootFewArrows:
				Toast.ShowWithTimeout("You can aim the bow by moving the finger after the draw is completed.", 0f, 3f);
				HelperLine.GetComponent<FadeInOut>().FadeIn(0.6f);
			break;
			case TutorialState.FinalShootTest:
				Toast.ShowWithTimeout("You can aim the bow by moving the finger after the draw is completed.", 0, 3f);
				misses = true;
				
				break;
		}
	}
	
	private void HandleOnArrowHitTarget (int score)
	{
		switch (state)
		{	
			case TutorialState.LearnToDraw2:
				SetState(TutorialState.LearnToDrawFeedback);
			break;
			case TutorialState.ShootFewArrows:
				// A zero-score target hit shows the aiming hint without counting. Until the third
				// scoring hit, the guideline fades back in after each hit.
				if (score > 0)
				{
					m_arrowsHit++;	
				}
				
				if (score == 0)
				{
					Toast.ShowWithTimeout("Move the sight over the target by dragging your finger after the draw is completed.", 0f, 3f);
				}
				
				if (m_arrowsHit == 3)
				{
					SetState(TutorialState.ShootFewArrowsFeedback);
				}
				else
				{
					HelperLine.GetComponent<FadeInOut>().FadeIn(0.6f);
				}
			break;
			case TutorialState.FinalShootTest:
				// Zero scores add nothing to the total and do not mark a miss. Three scoring hits
				// end the test, and SetState then raises OnGameOver.
				totalScore += score;
			
				if (score > 0)
				{
					m_arrowsHit++;	
				}
				
				if (score == 0)
				{
					Toast.ShowWithTimeout("Move the sight over the target by dragging your finger after the draw is completed.", 0f, 3f);
				}
				
				if (m_arrowsHit == 3)
				{
					SetState(TutorialState.FinalShootTestFeedback);
				}
				break;
		}
	}
	
	private void DoActivateBow()
	{
		Bow.Activate();
	}
}
