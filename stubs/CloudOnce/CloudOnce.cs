// Stand-in for the CloudOnce sign-in and cloud-save service: never signed in; prefs live in PlayerPrefs.
using System;
using UnityEngine;

namespace Pribetor.CloudOnce
{
	public static class Cloud
	{
		public static CloudProvider Provider { get; } = new CloudProvider();
	}

	public class CloudProvider
	{
		/// <summary>
		/// Always false in this stub, whatever Initialize was given; the real provider reports
		/// whether the player is actually signed in.
		/// </summary>
		public bool IsSignedIn { get { return false; } }
		public CloudStorage Storage { get; } = new CloudStorage();

		public void Initialize(bool activateCloudSave)
		{
			Debug.Log("CloudOnce: initialized, not signed in");
		}
	}

	/// <summary>
	/// There is no cloud: loading reads nothing, saving saves PlayerPrefs.
	/// </summary>
	public class CloudStorage
	{
		public void Load()
		{
		}

		public void Save()
		{
			PlayerPrefs.Save();
			Debug.Log("CloudOnce: progress saved");
		}
	}

	public static class CloudPrefs
	{
		public enum PersistenceType { Always }

		public class CloudInt
		{
			readonly string key;
			readonly int defaultValue;

			public CloudInt(string key, int defaultValue, PersistenceType persistenceType)
			{
				this.key = key;
				this.defaultValue = defaultValue;
			}

			public int Value
			{
				get { return PlayerPrefs.GetInt(key, defaultValue); }
				set { PlayerPrefs.SetInt(key, value); }
			}
		}

		public class CloudCurrencyInt : CloudInt
		{
			public CloudCurrencyInt(string key, bool allowNegative, int defaultValue) : base(key, defaultValue, PersistenceType.Always)
			{
			}
		}

		public class CloudBool
		{
			readonly CloudInt stored;

			public CloudBool(string key, bool defaultValue, PersistenceType persistenceType)
			{
				stored = new CloudInt(key, defaultValue ? 1 : 0, persistenceType);
			}

			public bool Value
			{
				get { return stored.Value != 0; }
				set { stored.Value = value ? 1 : 0; }
			}
		}
	}
}

namespace Pribetor.CloudOnce.Internal
{
	public class UnifiedAchievement
	{
		readonly string id;

		public UnifiedAchievement(string internalId, string platformId)
		{
			id = platformId;
		}

		public void Unlock(Action<bool> onComplete = null)
		{
			Debug.Log("Achievement unlocked: " + id);
		}

		public void Increment(double percent)
		{
			Debug.Log("Achievement " + id + " at " + percent + "%");
		}
	}

	public class UnifiedLeaderboard
	{
		readonly string id;

		public UnifiedLeaderboard(string internalId, string platformId)
		{
			id = platformId;
		}

		public void SubmitScore(long score)
		{
			Debug.Log("Leaderboard " + id + ": " + score);
		}
	}
}
