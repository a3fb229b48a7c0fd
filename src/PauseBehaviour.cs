/*
 * Draws a pause menu over the game and owns the static IsPaused flag that ArrowControllerBehavior
 * checks and MiniMapMenu clears. When the app is suspended, GoPause sets the flag, adds PauseScene
 * and pauses every object tagged Sounds. GoBack reverses this and destroys the menu. Opening the
 * mini-map hides the menu until MiniMapMenu raises BackPressed.
 */
using UnityEngine;

public class PauseBehaviour : MonoBehaviour
{
	public Texture TextImg;
	public Rect RectImg;
	public GUIStyle Style;
	Rect ButtonBack;
	Rect ButtonFacebook;
	Rect ButtonContinue;
	Rect ButtonRevisit;
	Rect ContinuesNumber;
	Color Transparent;
	public static bool IsPaused;
	static PauseBehaviour Instance;
	float Continues;
	bool ShowingMiniMap;
	
	// Use this for initialization
	void Start ()
	{
		Transparent = new Color(0,0,0,0);
		
		RectImg = new Rect((ResolutionBevahivour.ActualResolution.x - TextImg.width * ResolutionBevahivour.MainScale)/2, (ResolutionBevahivour.ActualResolution.y - TextImg.height * ResolutionBevahivour.MainScale)/2, TextImg.width * ResolutionBevahivour.MainScale, TextImg.height * ResolutionBevahivour.MainScale);
		
		// Hot spots sit 300 scaled pixels right of the image corner: back at its top, revisit 130
		// below and the Facebook link 260 below.
		ButtonBack = new Rect (RectImg.x + 300 * ResolutionBevahivour.MainScale, RectImg.y + 0 * ResolutionBevahivour.MainScale , 450 * ResolutionBevahivour.MainScale, 100 * ResolutionBevahivour.MainScale);
		
		ButtonFacebook = new Rect (RectImg.x + 300 * ResolutionBevahivour.MainScale, RectImg.y + 260 * ResolutionBevahivour.MainScale, 450 * ResolutionBevahivour.MainScale, 100 * ResolutionBevahivour.MainScale);
		
		ButtonRevisit = new Rect (RectImg.x + 300 * ResolutionBevahivour.MainScale, RectImg.y + 130 * ResolutionBevahivour.MainScale, 240 * ResolutionBevahivour.MainScale, 80 * ResolutionBevahivour.MainScale);
		
		Continues = PlayerPrefs.GetInt("Continues");

		// Subscribes to the static event so returning from the map shows this menu again; OnDestroy
		// removes it.
		MiniMapMenu.BackPressed += MiniMapMenu_BackPressed;
	}
	
	void OnDestroy()
	{
		MiniMapMenu.BackPressed -= MiniMapMenu_BackPressed;
	}

	void MiniMapMenu_BackPressed (object sender, System.EventArgs e)
	{
		ShowingMiniMap = false;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			GoPause();
		}
		else
		{
			GoBack();
		}
	}
	
	public static void GoPause()
	{
		IsPaused = true;
		// Adds the scene on top of the current one instead of replacing it.
		Application.LoadLevelAdditive("PauseScene");
		GameObject[] Sounds = GameObject.FindGameObjectsWithTag("Sounds");
		foreach(GameObject s in Sounds)
		{
			s.audio.Pause();
		}
	}
	
	void PauseMusic()
	{
	}
	
	void OnGUI()
	{
		if(!ShowingMiniMap)
		{
			GUI.DrawTexture(RectImg, TextImg);
			// Set after the image is drawn, so the image shows while the buttons are invisible.
			GUI.color = Transparent;
			if(GUI.Button(ButtonFacebook, string.Empty))
			{
				Application.OpenURL("https://www.facebook.com/examplepage");
			}
			if(GUI.Button(ButtonBack, string.Empty))
			{
				GoBack();
			}
			if(GUI.Button(ButtonRevisit, string.Empty))
			{
				// The map loads on top of the current level. ShowingMiniMap stops this menu from
				// drawing or taking clicks until the map closes.
				Application.LoadLevelAdditive("MiniMap");
				ShowingMiniMap = true;
			}
		}
	}
	
	void GoBack()
	{
		IsPaused = false;
		GameObject[] Sounds = GameObject.FindGameObjectsWithTag("Sounds");
		foreach(GameObject s in Sounds)
		{
			s.audio.Play();
		}
		// Removes this menu object; IsPaused is already cleared, so the game resumes.
		Destroy(this.gameObject);
	}
}
