using System;
using UnityEngine;

public class WelcomeBehavior : MonoBehaviour
{
	/// <summary>
	/// Tempo em segundos que o splash screen ficará na tela
	/// </summary>
	public float TimeToNextScene = 6f;
	
	public AudioClip Music;
	public GameObject Audio;
	
	public GUIStyle stye;
	
	private string debug = "Version: Beta 0.9";

	/// <summary>
	/// Caso tenha um level diferente do padrão, altere aqui para carregar.
	/// </summary>
	private string LevelToLoad;
	
	public int CurrenDayDebug = 1;
	
	void Awake()
	{
		//Choose the aspect ratio resolution
		ResolutionBevahivour.SetResolution(1f);
	}
	// Use this for initialization
	void Start ()
	{
		// Keeps the screen from dimming while the splash screen waits.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// An empty FirstDay means this is the first launch, handled in the else branch.
		if(PlayerPrefs.GetString("FirstDay") != string.Empty)
		{
			var dayPlay = DateTime.Parse(PlayerPrefs.GetString("FirstDay"));
			var today = DateTime.Today;
			var lastPlayedDay = DateTime.Parse(PlayerPrefs.GetString("LastPlayedDay"));
			var daysAcc = PlayerPrefs.GetInt("UnLockedDays");
		
			var diff = today - lastPlayedDay;
		
			// Unlocks at most one new day per launch, however many calendar days have passed since
			// the last one.
			if(diff.Days >= 1)
			{
				PlayerPrefs.SetString("LastPlayedDay", today.ToString());
				
				daysAcc++;
				
				// Counts 1 to 5 are stored as they are; from 6 the value saved is 7.
				if(daysAcc < 6)
				{
					PlayerPrefs.SetInt("UnLockedDays", daysAcc);
					NotificationManager.SetNextDayNotifications(daysAcc);
				}
				else
				{
					PlayerPrefs.SetInt("UnLockedDays", 7);
				}
			
				// Instructions are shown only on the very first day.
				if(daysAcc >  1)
				{
					PlayerPrefs.SetInt("ShowInstructions", 0);
				}
				
				PlayerPrefs.Save();
			}
			
			print(daysAcc);
			
			LevelToLoad = "Instructions";
		}
		else
		{
			var today = DateTime.Today;
		
			PlayerPrefs.SetString("FirstDay", today.ToString());
			PlayerPrefs.SetString("LastPlayedDay", today.ToString());
		
			PlayerPrefs.SetInt("UnLockedDays", 0);
			PlayerPrefs.SetInt("Continues", 0);
		
			PlayerPrefs.SetInt("ShowInstructions", 1);
			
			PlayerPrefs.Save();
			
			LevelToLoad = "Instructions";
			
			NotificationManager.SetNextDayNotifications(0);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Time.time counts from app start, so this waits TimeToNextScene seconds before loading.
		if(Time.time > TimeToNextScene)
		{
			Application.LoadLevel(LevelToLoad);
		}
	}
}
