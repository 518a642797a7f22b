/*
 * Keeps per-level high scores and stars, hit counters and the ad-free flag in cloud-synced
 * preferences, as a singleton that loads when it is constructed. Load registers 9 high-score
 * values, 9 star values, two counters and a flag, then loads storage. Setters change values in
 * memory, and Save pushes them out.
 */
using UnityEngine;
using System.Collections;
using Pribetor.CloudOnce;

public class PlayerData : Singleton<PlayerData>
{
    protected PlayerData()
    {
        Load();
    }

    ArrayList _highscores;
    ArrayList _stars;

    CloudPrefs.CloudCurrencyInt _target_hits;
    CloudPrefs.CloudCurrencyInt _bulls_eye_hits;
    CloudPrefs.CloudBool _ad_free;

    /// <summary>
    /// Appended to every key, so these values are kept apart from keys without this suffix.
    /// </summary>
    static string VERSION_CODE = "__v2__";


    void Load()
    {
        Cloud.Provider.Initialize(true);

        if (_highscores == null)
        {
            _highscores = new ArrayList();
            // Covers levels 1 through 9, stored at indices 0 through 8.
            for (int i = 1; i <= 9; i++)
            {
                CloudPrefs.CloudInt cint = new CloudPrefs.CloudInt("Highscore_" + i + VERSION_CODE, 0, CloudPrefs.PersistenceType.Always);
                _highscores.Add(cint);
            }
        }

        if (_stars == null)
        {
            _stars = new ArrayList();
            for (int i = 1; i <= 9; i++)
            {
                CloudPrefs.CloudInt cint = new CloudPrefs.CloudInt("Stars" + i + VERSION_CODE, 0, CloudPrefs.PersistenceType.Always);
                _stars.Add(cint);
            }
        }

		_target_hits = new CloudPrefs.CloudCurrencyInt("Target_Hits"+VERSION_CODE, false, 0);
        _bulls_eye_hits = new CloudPrefs.CloudCurrencyInt("Bulls_Eye_Hits" + VERSION_CODE, false, 0);


        _ad_free = new CloudPrefs.CloudBool("Ad_Free" + VERSION_CODE, false, CloudPrefs.PersistenceType.Always);

		
		// Runs after every value above has been constructed.
		Cloud.Provider.Storage.Load();
    }

	public void Save(bool force=false){
        // Without force, saving is skipped while the device reports no network.
        if (force || Application.internetReachability != NetworkReachability.NotReachable)
        {
            Cloud.Provider.Storage.Save();
        }
	}

	public void SetHighScore(int level, int score){
		// Level numbers are 1-based. A level past the list, such as 10, is ignored here, and the
		// getters return 0 for it.
		if(_highscores!=null && _highscores.Count > level - 1){
            ((CloudPrefs.CloudInt)_highscores[level - 1]).Value = score;
		}

	}
	public void SetStars(int level, int stars){
		if(_stars!= null && _stars.Count > level - 1){
			((CloudPrefs.CloudInt)_stars[level - 1]).Value = stars;
		}
	}

	public int GetHighScore(int level){
		if(_highscores!=null && _highscores.Count > level - 1){
            return ((CloudPrefs.CloudInt)_highscores[level - 1]).Value;
		}
		return 0;
	}
	public int GetStars(int level){
		if(_stars!=null && _stars.Count > level - 1){
			return ((CloudPrefs.CloudInt)_stars[level - 1]).Value;
		}
		return 0;
	}

    public void RecordTargetHit(int score)
    {

        if (_target_hits != null)
        {
            if (score > 0)
            {
                _target_hits.Value++;
				// Reports progress as a percentage of 500 hits; for example, 250 hits gives 50.
				Achievements.target_buster.Increment(_target_hits.Value / 500.0f * 100.0f);
            }

            // A score of 10 also counts as a bull's-eye, measured against 200 hits: 50 hits gives
            // 25.
            if(score == 10){
                _bulls_eye_hits.Value++;
                Achievements.eye_of_the_bull.Increment(_bulls_eye_hits.Value / 200.0f * 100.0f);
            }
        }
    }

    public bool IsAdFree()
    {
        if (_ad_free != null)
        {
            return _ad_free.Value;
        }
        return false;
    }

    public void AdFreePurchased()
    {
        if (_ad_free != null)
        {
            _ad_free.Value = true;
            // Calls Save without force, so the flag is pushed out only when the network is
            // reachable.
            Save();
        }
    }
}
