/*
 * Plays whole rounds and checks which tip the round end schedules under notification 1, and that
 * nothing is scheduled when messages are off.
 */
using UTNotifications;
using UnityEngine;
using Xunit;

public class ReminderTests : SceneTest
{
	static void PlayRound(float squash)
	{
		Load(4);
		EngineHost.Run(2);
		for (int i = 0; i < 12; i++)
			Play.Shoot(Play.Centre, Play.GoodRadius, squash);
		EngineHost.Run(1);
	}

	[Fact]
	public void RoundEndSchedulesTheTipThatFitsTheRoundsDrawing()
	{
		// A squash of 1 brings the outdoor tip, while 0.5 brings the roundness tip.
		PlayRound(1);
		Assert.Equal("You're pretty good, but try outdoor!", Manager.Instance.scheduled[1]);

		PlayRound(0.5f);
		Assert.Equal("Try improving the roundness of your draw gesture!", Manager.Instance.scheduled[1]);
	}

	[Fact]
	public void NoReminderWhenMessagesAreOff()
	{
		PlayerPrefs.SetInt(MessagesToggle.MESSAGES_PREF_KEY, 1);
		Load(2);
		Round(true, new int[12]);
		Assert.Empty(Manager.Instance.scheduled);
	}
}
