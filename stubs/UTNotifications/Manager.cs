// Stand-in for the UTNotifications device notification service: keeps the scheduled notifications by id.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
	public class Manager
	{
		public static Manager Instance { get; } = new Manager();

		/// <summary>
		/// Id to text of each scheduled notification.
		/// </summary>
		public readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id)
		{
			scheduled[id] = text;
			Debug.Log("Notification " + id + " in " + triggerInSeconds + " s: " + title + ": " + text);
		}

		public void CancelNotification(int id)
		{
			scheduled.Remove(id);
			Debug.Log("Notification " + id + " cancelled");
		}

		public void CancelAllNotifications()
		{
			scheduled.Clear();
			Debug.Log("All notifications cancelled");
		}
	}
}
