/*
 * Shows a mini-map of the unlocked days read from PlayerPrefs, with invisible hot spots that load
 * the matching stage. Start picks the map texture and centres it. It then lays out seven 24-pixel
 * spots in map pixels scaled by Scale and ResolutionBevahivour.MainScale, plus two invisible
 * strips beside the map. Clicking a strip or pressing Escape goes through Close, which raises the
 * static BackPressed event and destroys the menu. PauseBehaviour listens for that event to show
 * its own menu again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MiniMapMenu : MonoBehaviour
{
	public float Scale = 1;
	public List<string> MiniMaps;
	Texture2D CurrentMiniMap;
	Rect MiniMapRect;
	int UnlockedDays;
	List<Rect> Buttons;
	Color GUIColor;
	int Continues;
	Rect back1;
	Rect back2;
	public static event EventHandler BackPressed;

	// Use this for initialization
	void Start ()
	{
		Continues = PlayerPrefs.GetInt("Continues");
		UnlockedDays = PlayerPrefs.GetInt("UnLockedDays");
		
		GUIColor = new Color(1,1,1,0);
		// Owning a continue after day 5 selects the seventh map, so MiniMaps needs at least seven
		// names. Otherwise days are capped at 5 to stay within index 5.
		if(UnlockedDays >= 5 && Continues > 0)
		{
			CurrentMiniMap = Resources.Load(MiniMaps[6]) as Texture2D;
		}
		else
		{
			if(UnlockedDays >= 5)
			{
				UnlockedDays = 5;
			}
			CurrentMiniMap = Resources.Load(MiniMaps[UnlockedDays]) as Texture2D;
		}

		MiniMapRect = new Rect((ResolutionBevahivour.ActualResolution.x - CurrentMiniMap.width * Scale * ResolutionBevahivour.MainScale)/2, (ResolutionBevahivour.ActualResolution.y - CurrentMiniMap.height * Scale * ResolutionBevahivour.MainScale)/2, CurrentMiniMap.width * Scale * ResolutionBevahivour.MainScale, CurrentMiniMap.height * Scale * ResolutionBevahivour.MainScale);
		
		Buttons = new List<Rect>();

		// Offsets are in unscaled map pixels, so spot positions follow the map as it scales. List
		// order is the day order used for level names.
		Buttons.Add(new Rect(MiniMapRect.x + -2 * Scale * ResolutionBevahivour.MainScale, MiniMapRect.y + 154 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale));
		
		Buttons.Add(new Rect(MiniMapRect.x + 37 * Scale * ResolutionBevahivour.MainScale, MiniMapRect.y + 125 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale));
		
		Buttons.Add(new Rect(MiniMapRect.x + 25 * Scale * ResolutionBevahivour.MainScale, MiniMapRect.y + 75 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale));
		
		Buttons.Add(new Rect(MiniMapRect.x + 75 * Scale * ResolutionBevahivour.MainScale, MiniMapRect.y + 84 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale));
		
		Buttons.Add(new Rect(MiniMapRect.x + 93 * Scale * ResolutionBevahivour.MainScale, MiniMapRect.y + 35 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale));
		
		Buttons.Add(new Rect(MiniMapRect.x + -5 * Scale * ResolutionBevahivour.MainScale, MiniMapRect.y + 18 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale));
		
		Buttons.Add(new Rect(MiniMapRect.x + -2 * Scale * ResolutionBevahivour.MainScale, MiniMapRect.y + -9 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale, 24 * Scale * ResolutionBevahivour.MainScale));
	
		
		// The left strip runs from the screen edge to 10 scaled pixels short of the map; back2
		// mirrors it on the right.
		back1 = new Rect(0,0,(ResolutionBevahivour.ActualResolution.x - MiniMapRect.width) / 2 - 10 * Scale * ResolutionBevahivour.MainScale, ResolutionBevahivour.ActualResolution.y);
		
		back2 = new Rect(ResolutionBevahivour.ActualResolution.x - (ResolutionBevahivour.ActualResolution.x - MiniMapRect.width) / 2 + 10 * Scale * ResolutionBevahivour.MainScale,0, (ResolutionBevahivour.ActualResolution.x - MiniMapRect.width) / 2 ,ResolutionBevahivour.ActualResolution.y);
	}
	
	void Close()
	{
		// Sender and arguments are both null.
		if(BackPressed != null)
			BackPressed(null,null);
		
		Destroy(this.gameObject);
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(MiniMapRect, CurrentMiniMap);
		
		// Alpha 0 makes the following buttons invisible hot spots over the map.
		GUI.color = GUIColor;
		
		if(GUI.Button(back1, string.Empty))
		{
			Close();
		}
		if(GUI.Button(back2, string.Empty))
		{
			Close();
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Close();
		}
		
		foreach (Rect r in Buttons)
		{
			// IndexOf matches by value, so each of the seven distinct rects maps to its own index.
			// Spots beyond UnlockedDays get no button.
			if(Buttons.IndexOf(r) <= UnlockedDays)
			{
				if(GUI.Button(r, string.Empty))
				{
					int i = Buttons.IndexOf(r);
					string level = "StageResume" + i;
					// Mapping: 0 loads Intro, 1 to 3 load StageResume1 to 3, 4 loads GameOver and
					// 5 loads StageResumeDead.
					if(i == 0)
					{
						level = "Intro";
					}
					if(i == 4) //game over
					{
						level = "GameOver";
					}
					if(i == 5) //continua
					{
						level = "StageResumeDead";
					}
					
					// Index 5 or 6 with a continue owned loads StageResume5 instead.
					if(i >= 5 && Continues > 0)
					{
						level = "StageResume5";
					}
					Application.LoadLevel(level);
					// Clears the shared pause flag so the loaded stage's controls, which check it,
					// respond.
					PauseBehaviour.IsPaused = false;
				}
			}
		}

		// With exactly 5 days and a continue, the loop stops at index 5, so spot 6 is only drawn
		// here.
		if(UnlockedDays >= 5 && Continues > 0)
		{
			if(GUI.Button(Buttons[6], string.Empty))
			{
				Application.LoadLevel("StageResume5");
				PauseBehaviour.IsPaused = false;
			}
		}
	}
}
