/*
 * Drives WelcomeBehavior through the scene engine after seeding PlayerPrefs with saved play days,
 * then checks the stored keys, the scheduled local notifications and which level loads.
 */
using System;
using UnityEngine;
using Xunit;

public class WelcomeTests : SceneTest
{
	/// <summary>
	/// Sets FirstDay and LastPlayedDay to the same date, daysAgo before today, and leaves
	/// ShowInstructions at 1.
	/// </summary>
	static void SaveDay(int daysAgo, int unlocked)
	{
		string day = DateTime.Today.AddDays(-daysAgo).ToString();
		PlayerPrefs.SetString("FirstDay", day);
		PlayerPrefs.SetString("LastPlayedDay", day);
		PlayerPrefs.SetInt("UnLockedDays", unlocked);
		PlayerPrefs.SetInt("ShowInstructions", 1);
	}

	[Fact]
	public void FirstStartSavesTodaySchedulesDayZeroThenLoadsInstructions()
	{
		new GameObject("Welcome").AddComponent<WelcomeBehavior>();
		// The Instructions level loads somewhere between 5.9 and 6.1 seconds, so nothing has
		// loaded yet at this point.
		Engine.Run(5.9f);
		Assert.Empty(Application.LevelsLoaded);
		Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("FirstDay"));
		Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("LastPlayedDay"));
		Assert.Equal(0, PlayerPrefs.GetInt("UnLockedDays"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowInstructions"));
		Assert.True(PlayerPrefs.HasKey("Continues"));
		LocalNotification n = Assert.Single(NotificationServices.scheduledLocalNotifications);
		Assert.Equal("The prince has passed Green Hill stage", n.alertBody);
		// That is 36 hours after today's midnight, which is noon tomorrow.
		Assert.Equal(DateTime.Today.AddHours(36), n.fireDate);
		Engine.Run(0.2f);
		Assert.Equal(new[] { "Instructions" }, Application.LevelsLoaded);
	}

	[Theory]
	[InlineData(0, 1, 1, "The prince has passed Forgotten Swamp stage")]
	[InlineData(2, 3, 0, "The prince has passed Fire Cave stage")]
	[InlineData(5, 7, 0, null)]
	public void LaterDayUnlocksOneMoreDay(int unlocked, int saved, int instructions, string body)
	{
		SaveDay(3, unlocked);
		new GameObject("Welcome").AddComponent<WelcomeBehavior>();
		Engine.Frame();
		Assert.Equal(saved, PlayerPrefs.GetInt("UnLockedDays"));
		Assert.Equal(instructions, PlayerPrefs.GetInt("ShowInstructions"));
		Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("LastPlayedDay"));
		Assert.Equal(DateTime.Today.AddDays(-3).ToString(), PlayerPrefs.GetString("FirstDay"));
		// The always-true predicate returns the first notification, or null when none is
		// scheduled.
		Assert.Equal(body, Array.Find(NotificationServices.scheduledLocalNotifications, n => true)?.alertBody);
	}

	[Fact]
	public void SameDayStartChangesNothing()
	{
		SaveDay(0, 2);
		new GameObject("Welcome").AddComponent<WelcomeBehavior>();
		// This runs long enough for the level to load.
		Engine.Run(6.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("UnLockedDays"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowInstructions"));
		Assert.Empty(NotificationServices.scheduledLocalNotifications);
		Assert.Equal("Instructions", Application.loadedLevelName);
	}
}
