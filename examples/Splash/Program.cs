// The start: does the engine's part for the game's first scene (the logo with its background, and
// the welcome), runs its frames until a level is asked for, and prints what the scene did.
using System;
using UnityEngine;

GameObject background = new GameObject("background");
background.AddComponent<GUITexture>();
GameObject logo = new GameObject("Logo");
logo.AddComponent<GUITexture>();
LogoBehaviour logoBehaviour = new GameObject("Splash").AddComponent<LogoBehaviour>();
logoBehaviour.background = background;
logoBehaviour.Logo = logo;
new GameObject("Welcome").AddComponent<WelcomeBehavior>();

while (Application.LevelsLoaded.Count == 0)
	Engine.Frame();

Console.WriteLine("Saved in " + PlayerPrefs.FilePath + ":");
foreach (string key in new[] { "FirstDay", "LastPlayedDay" })
	Console.WriteLine($"  {key}: {PlayerPrefs.GetString(key)}");
foreach (string key in new[] { "UnLockedDays", "Continues", "ShowInstructions" })
	Console.WriteLine($"  {key}: {PlayerPrefs.GetInt(key)}");
Console.WriteLine("Notifications scheduled:");
foreach (LocalNotification n in NotificationServices.scheduledLocalNotifications)
	Console.WriteLine($"  {n.fireDate}: {n.alertAction}: {n.alertBody}");
Console.WriteLine("Level loaded: " + Application.loadedLevelName);
