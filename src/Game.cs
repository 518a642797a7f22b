/*
 * Runs one scored round of twelve arrows. It counts shots from the bow and adds up hit scores from
 * three separate hit sources, broadcasting each change through static events that UI and camera
 * code listen to. Start calls reset to begin the round. onArrowShot lowers the arrow count and, at
 * zero, raises game over and disables the bow. The hit after the last shot triggers
 * HandleGameOver, which grades stars, stores the high score, submits to the leaderboard and checks
 * achievements.
 */
using UnityEngine;
using System.Collections;
using Pribetor.CloudOnce;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using Pribetor;

public class Game : MonoBehaviour {
	public delegate void NewGameHandler();
	public static event NewGameHandler OnNewGame;

	public delegate void GameOverHandler();
	public static event GameOverHandler OnGameOver;

	public delegate void FinalScoreHandler(int finalScore, int stars, bool isHighScore);
	public static event FinalScoreHandler OnFinalScoreReceived;

	public delegate void ScoreChangedHandler(int totalScore, ArrayList scores);
	public static event ScoreChangedHandler OnScoreChanged;

	public delegate void ArrowCountChangedHandler(int arrowsLeft);
	public static event ArrowCountChangedHandler OnArrowCountChanged;

	public delegate void WindChangedHandler(float windAmount);
	public static event WindChangedHandler OnWindChanged;

	public int totalScore = 0;
	public float maxWind;
	public int arrowsLeft = 12;
	public ArrayList scores = new ArrayList();

	/// <summary>
	/// Holds whether the most recent shot was smooth; the hit handler reads it to decide the smooth
	/// bulls-eye achievement.
	/// </summary>
	private bool lastWasSmooth;
	/// <summary>
	/// Stays true only while every shot this round was smooth; the first rough shot clears it and
	/// reset sets it again.
	/// </summary>
	private bool allSmoothSoFar;
	
	// Use this for initialization
	public void Start () {
		// Ground, target and arrow hits all feed the same handler, so a ground hit is recorded as
		// a score of 0.
		HitRecognizer.OnArrowHitTarget += onArrowHitToTarget;
		Ground.OnArrowHitTarget += onArrowHitToTarget;
		Bow.OnArrowShot += onArrowShot;
		ArrowBehavior.OnArrowHitTarget += onArrowHitToTarget;
		reset ();
	}

	/// <summary>
	/// Static events hold on to their subscribers, so these are removed or the handlers would keep
	/// running on a destroyed component.
	/// </summary>
	void OnDestroy() {
		HitRecognizer.OnArrowHitTarget -= onArrowHitToTarget;
		Ground.OnArrowHitTarget -= onArrowHitToTarget;
		ArrowBehavior.OnArrowHitTarget -= onArrowHitToTarget;
		Bow.OnArrowShot -= onArrowShot;
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void reset() {
		arrowsLeft = 12;
		totalScore = 0;
		scores.Clear ();
		updateWind ();
		// An event with no subscribers is null, and raising it unchecked would throw.
		if(OnNewGame != null) {
			OnNewGame();
		}
		allSmoothSoFar = true;
		Bow.Activate();
		if(OnScoreChanged != null) {
			OnScoreChanged(totalScore, scores);
		}
		
		if(OnArrowCountChanged != null) {
			OnArrowCountChanged(arrowsLeft);
		}
	}
	
	public void onArrowShot(bool wasSmooth) {
		arrowsLeft --;
		lastWasSmooth = wasSmooth;
		if(!wasSmooth) {
			allSmoothSoFar = false;
		}
		if(OnArrowCountChanged != null) {
			OnArrowCountChanged(arrowsLeft);
		}
		// Game over is signalled when the last arrow leaves the bow; final scoring waits for that
		// arrow's hit.
		if(arrowsLeft == 0) {
			if(OnGameOver != null) {
				OnGameOver();
			}
			Bow.Disable();
		}
	}
	
	public void onArrowHitToTarget(int score) {
		scores.Add (score);
		totalScore += score;
		if(OnScoreChanged != null) {
			OnScoreChanged(totalScore, scores);
		}

		if(score == 10) {
			Achievements.bulls_eye.Unlock();
			if(Application.loadedLevel == 9) // outdoor 35m
				Achievements.sniper.Unlock();
			if(lastWasSmooth)
				Achievements.smooth_bulls_eye.Unlock();
		}

		// arrowsLeft is 0 only for the hit of the last shot, so the round is scored at that point,
		// and only when a final-score listener exists.
		if(arrowsLeft == 0 && OnFinalScoreReceived != null) {
			HandleGameOver();
		}

		PlayerData.Instance.RecordTargetHit(score);

		updateWind ();
	}
	
	private void updateWind() {
		if(OnWindChanged != null) {
			// Uniform in [-maxWind, maxWind]: with maxWind 3 and Random.value 0.25, -3 + 0.25 * 6
			// = -1.5.
			OnWindChanged( -maxWind + Random.value * maxWind * 2);
		}
	}

	private void HandleGameOver() {
		// Twelve arrows at up to 10 points give at most 120; a total of 85 falls in the 80 bracket
		// for 2 stars, and anything below 50 earns none.
		int stars = 0;
		if(totalScore >= 100) {
			stars = 3;
		}
		else if(totalScore >= 80) {
			stars = 2;
		}
		else if(totalScore >= 50) {
			stars = 1;
		}
		PlayerData.Instance.SetStars(Application.loadedLevel, stars);
						
		// The old high score is read before the new one is written, so isHighScore compares
		// against the previous value.
		int prevHighScore = PlayerData.Instance.GetHighScore(Application.loadedLevel);
		OnFinalScoreReceived(totalScore, stars, totalScore > prevHighScore);
		if(totalScore > prevHighScore) {
			PlayerData.Instance.SetHighScore(Application.loadedLevel, totalScore);					
		}
		// The save is called by name through Invoke, so renaming DelayedSave would silently stop
		// it.
		Invoke ("DelayedSave", 2.0f);

		switch(Application.loadedLevel) {
		case 2: // indoor 5m            
			Leaderboards.indoor_5m.SubmitScore (totalScore); break; 
		case 3: // indoor 10m       
			Leaderboards.indoor_10m.SubmitScore (totalScore); break; 
		case 4: // indoor 15m
			Leaderboards.indoor_15m.SubmitScore (totalScore); break;
		case 5: // outdoor 15m
			Leaderboards.outdoor_15m.SubmitScore (totalScore); break;
		case 6: // outdoor 20m
			Leaderboards.outdoor_20m.SubmitScore (totalScore); break;
		case 7: // outdoor 25m
			Leaderboards.outdoor_25m.SubmitScore (totalScore); break;
		case 8: // outdoor 30m
			Leaderboards.outdoor_30m.SubmitScore (totalScore); break;
		case 9: // outdoor 35m
			Leaderboards.outdoor_35m.SubmitScore (totalScore); break;
		}

		// calculate achievements
		bool perfect = true;
		bool allTens = true;
		// Starts with every score from 1 to 10 and loses one matching entry per recorded score, so
		// an empty list means every value appeared at least once; 0 and repeats remove nothing
		// more.
		ArrayList nonHits = new ArrayList();
		nonHits.Add(1);
		nonHits.Add(2);
		nonHits.Add(3);
		nonHits.Add(4);
		nonHits.Add(5);
		nonHits.Add(6);
		nonHits.Add(7);
		nonHits.Add (8);
		nonHits.Add (9);
		nonHits.Add(10);

		foreach (int score in scores) {
			nonHits.Remove(score);

			if(score != 10) {
				perfect = false;
			}

			if(score == 0) {
				allTens = false;
			}
		}

		if(perfect) {
			Achievements.perfect_game.Unlock();
		}
		if(nonHits.Count == 0) {
			Achievements.full_straight.Unlock();
		}
		if(allSmoothSoFar && allTens) {
			Achievements.smooth_operator.Unlock();
		}

		GoogleAnalytics.Client.SendEventHit ("Game Events", "Game Finished", Application.loadedLevelName, totalScore);
	}

	private void DelayedSave() {
		PlayerData.Instance.Save( true );
	}
}
