/*
 * Plays a closing sequence on timers that Start turns from relative delays into absolute times.
 * After StartTime, Update starts a one-second iTween fade of the Fader mesh, whose completion
 * calls FadeOut to remove the room. After PixelTime, OnGUI draws a scaled backdrop, an animated
 * frame from FinalPixelFrames and a white full-screen overlay, fading each over time. After
 * EndTime it fades the backdrop and frames out.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinalSceneBehaviour : MonoBehaviour
{
	public SceneBehavior SceneB;
	public List<Texture2D> FinalPixelFrames;
	public Texture2D Scenario;
	public Texture White;
	public GameObject Room;
	public GameObject Fader;
	public GameObject FinalScene;
	public float Scale;
	public float StartTime;
	public float PixelTime;
	Rect PicRect;
	Rect ScenarioRect;
	float frameTime;
	bool once = true;
	bool onceFinal = true;
	int framecount = 100000;
	float speedframeTime;
	Color WhiteColor;
	Color ScenarioColor;
	Color CoupleColor;
	Rect WhiteRect;
	float EndFader;
	public float EndTime;

	// Use this for initialization
	void Start ()
	{
		WhiteColor = Color.white;
		
		CoupleColor = Color.white;
		
		// A negative alpha delays the backdrop: at 0.05 per second it stays invisible for 20
		// seconds before it starts to show.
		ScenarioColor = new Color(1,1,1,-1);
		
		Scale *= ResolutionBevahivour.MainScale;
		
		Fader.GetComponent<MeshRenderer>().enabled = false;
		StartTime += Time.time;
		PixelTime += Time.time;
		EndTime += Time.time;
		
		PicRect = new Rect((ResolutionBevahivour.ActualResolution.x - FinalPixelFrames[0].width * Scale)/2, (ResolutionBevahivour.ActualResolution.y - FinalPixelFrames[0].height * Scale)/2, FinalPixelFrames[0].width * Scale, FinalPixelFrames[0].height * Scale);
		ScenarioRect = new Rect((ResolutionBevahivour.ActualResolution.x - Scenario.width * Scale * 1.5f)/2, (ResolutionBevahivour.ActualResolution.y - Scenario.height * Scale * 1.5f)/2, Scenario.width * Scale * 1.5f, Scenario.height * Scale * 1.5f);
		
		EndFader = 1;
		
		WhiteRect = new Rect(0,0,ResolutionBevahivour.ActualResolution.x,ResolutionBevahivour.ActualResolution.y);
	}

	void OnGUI()
	{
		if(Time.time > EndTime)
		{
			// Drops 0.05 per second, so from 1 it reaches 0 about 20 seconds after EndTime.
			EndFader -= 0.05f * Time.deltaTime;
			CoupleColor.a = EndFader;
			ScenarioColor.a = EndFader;
			print(EndFader);
		}

		if(Time.time > PixelTime)
		{
			if(SceneB.ActivatePause)
			{
				SceneB.ActivatePause = false;
			}
			
			if(Time.time < EndTime)
			{
				ScenarioColor.a += 0.05f * Time.deltaTime * EndFader; 
			}
			
			if(WhiteColor.a > 0)
			{
				WhiteColor.a -= 0.1f * Time.deltaTime;
			}
			
			if(Time.time > frameTime)
			{
				// Frames advance every 0.4 s by counting down. With four frames the index runs 3,
				// 2, 1, 0 and repeats.
				frameTime = Time.time + 0.4f;
				framecount--;
			}
			
			if(onceFinal)
			{
				onceFinal = false;
				Destroy(FinalScene);
				// Runs once: removes FinalScene and fades the camera in from full cover over one
				// second.
				iTween.CameraFadeFrom(1,1);
			}
			
			GUI.color = ScenarioColor;
			GUI.DrawTexture(ScenarioRect,Scenario);
			
			GUI.color = CoupleColor;
			GUI.DrawTexture(PicRect,FinalPixelFrames[(framecount % FinalPixelFrames.Count)]);
			
			// Drawn last so the white overlay covers the others while it fades out at 0.1 per
			// second.
			GUI.color = WhiteColor;
			GUI.DrawTexture(WhiteRect, White);
			
		}
	}
	
	void FadeOut()
	{
		Destroy(Room);
		
		iTween.FadeTo(Fader, 0, 1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(once && Time.time > StartTime)
		{
			Fader.GetComponent<MeshRenderer>().enabled = true;
			
			iTween.FadeFrom(Fader, iTween.Hash("amount", 0, "time",1f, "oncomplete", "FadeOut", "oncompletetarget", this.gameObject));
			once = false;
		}
	}
}
