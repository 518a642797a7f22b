// Stand-in for the Google Analytics service: event hits are logged.
using UnityEngine;

namespace GoogleAnalytics
{
	public static class Client
	{
		public static void SendEventHit(string category, string action, string label, long value)
		{
			Debug.Log("Analytics: " + category + " / " + action + " / " + label + " / " + value);
		}
	}
}
