/*
 * Shows the end-of-stage tally after a narration. Start finds the label children, records their
 * texts, clears and hides them, subscribes to the narration and map events, and starts the intro
 * narration and music. When the intro ends, the labels reappear and Update, after a delay, types
 * each label one character at a time and counts its number up in about fifty steps. After the last
 * row it waits for a tap. It then opens the map or the final narration. The final narration loads
 * the next day's scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageResumeBehavior : MonoBehaviour
{
	/// <summary>
	/// These defaults are used unless set in the Inspector; only the continue count is read from
	/// saved data.
	/// </summary>
	public int PointsNumber = 21443;
	private int ContinuesNumber;
	public bool ShowMap = true;	
	
	public NarrationTextBehaviour Narration;
	public NarrationTextBehaviour FinalText;
	
	private GUIText Continues;
	private GUIText EnemiesKilled;
	private GUIText Experience;
	private GUIText Level;
	private GUIText Points;
	private GUIText StageTime;
	private GUIText Title;
	private GUIText PointsPoints;
	private GUIText StageTimePoints;
	
	private GUIText ContinuesPoints;
	private GUIText EnemiesKilledPoints;
	private GUIText ExperiencePoints;
	
	public AudioSource Ambience;
	
	public int EnemiesKilledNumber = 53;
	public int ExperienceNumber = 14342;
	public int StageTimeNumber = 4324;
	
	public float StartTime = 2f;
	
	private GUIText ClickToContinue;
	
	/// <summary>
	/// The four lists run in parallel and TextCount indexes them all, so each must keep the same
	/// row order.
	/// </summary>
	List<GUIText> Texts;
	List<string> TextStrings;
	List<GUIText> PointsTexts;
	List<int> PointNumbers;
	
	public Texture2D Black;
	public Texture2D White;
	
	public enum StageResumeState
	{
		ShowingText,
		CountingPoints
	}
	
	private StageResumeState CurrentState;
	
	private int TextCount;
	
	private bool Continue;
	
	/// <summary>
	/// An absolute game time; Update advances only once Time.time passes it.
	/// </summary>
	private float FrameTime = 1f;
	
	private bool summary;
	
	private int CurrentNumber;
	
	public string DayToLoad = "1";
	
	// Use this for initialization
	void Start ()
	{
		ClickToContinue = transform.Find("ClickToContinue").guiText;
		// The number of continues saved under "Continues"; zero when the key has never been set.
		ContinuesNumber = PlayerPrefs.GetInt("Continues");
		
		ContinuesPoints = transform.Find("ContinuesPoints").guiText;
		EnemiesKilledPoints = transform.Find("EnemiesKilledPoints").guiText;
		StageTimePoints = transform.Find("StageTimePoints").guiText;
		ExperiencePoints = transform.Find("ExperiencePoints").guiText;
		
		PointsPoints = transform.Find("PointsPoints").guiText;
		
		Continues = transform.Find("Continues").guiText;
		EnemiesKilled = transform.Find("EnemiesKilled").guiText;
		Experience = transform.Find("Experience").guiText;
		Level = transform.Find("Level").guiText;
		Points = transform.Find("Points").guiText;
		StageTime = transform.Find("StageTime").guiText;
		Title = transform.Find("Title").guiText;
		
		Texts = new List<GUIText> 
		{
			EnemiesKilled,
			StageTime,
			Points,
			Experience,
			Continues
		};
		
		PointsTexts = new List<GUIText> 
		{
			EnemiesKilledPoints,
			StageTimePoints,
			PointsPoints,
			ExperiencePoints,
			ContinuesPoints
		};
		
		// The label texts are copied here before the loops below clear them, so they can be typed
		// back later.
		TextStrings = new List<string> 
		{
			EnemiesKilled.text,
			StageTime.text,
			Points.text,
			Experience.text,
			Continues.text
		};
		PointNumbers = new List<int>
		{
			EnemiesKilledNumber,
			StageTimeNumber,
			PointsNumber,
			ExperienceNumber,
			ContinuesNumber
		};
		
		foreach(GUIText texts in PointsTexts)
			texts.text = string.Empty;
		
		foreach(GUIText texts in Texts)
			texts.text = string.Empty;
		
		ClickToContinue.text = string.Empty;
		
		CurrentState = StageResumeState.ShowingText;
		
		// Subscribed on the static event; OnDestroy removes it when this tally goes.
		MapBehaviour.Finished += new EventHandler(MapBehaviour_Finished);
		Narration.NarrationCompleted += new EventHandler(Narration_NarrationCompleted);
		FinalText.NarrationCompleted += new EventHandler(FinalText_NarrationCompleted);
		
		Ambience = SingletonMusic.Instance.gameObject.audio;
		
		Narration.BeginNarration();
		Ambience.Play();
		
		iTween.AudioFrom(SingletonMusic.Instance.gameObject, 0f, 1f, 2f);
		
		// Everything stays hidden until the intro narration ends and ShowText runs.
		HideText();
	}
	
	private void HideText()
	{
		foreach(Transform child in transform)
        {
            if(child.guiText != null)
                child.guiText.enabled = false;
            
            if(child.guiTexture != null)
                child.guiTexture.enabled = false;
        }
		
	}
	
	private void ShowText()
	{
		foreach(Transform child in transform)
        {
            if(child.guiText != null)
                child.guiText.enabled = true;
            
            if(child.guiTexture != null)
                child.guiTexture.enabled = true;
        }
	}
	
	void FinalText_NarrationCompleted (object sender, EventArgs e)
	{
		Application.LoadLevel("Day" + DayToLoad);
	}
	
	void OnDestroy()
	{
		// A new delegate for the same method and instance is equal to the one added, so this
		// removes the handler subscribed in Start.
		MapBehaviour.Finished -= new EventHandler(MapBehaviour_Finished);
	}
	
	void MapBehaviour_Finished (object sender, EventArgs e)
	{
		FinalText.BeginNarration();
		iTween.AudioTo(SingletonMusic.Instance.gameObject, 1f, 1f, 2f);
		Ambience.Play();
	}
	
	void Narration_NarrationCompleted (object sender, EventArgs e)
	{
		ShowText();
		
		// WhiteComplete is found by name as the completion callback and removes the fade once it
		// is done.
		iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", 2f, "oncomplete", "WhiteComplete", "oncompletetarget", gameObject));
		
		summary = true;
		// Turns the delay into an absolute time: with StartTime 2 and the narration ending at 30
		// seconds, the tally starts at 32.
		StartTime += Time.time;
		// Makes sure Update runs the tally.
		enabled = true;
		
		iTween.AudioTo(SingletonMusic.Instance.gameObject, 0f, 1f, 2f);
		
		GameObject.Find("score").audio.Play();
	}
	
	private void WhiteComplete()
	{
		iTween.CameraFadeDestroy();
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if(summary)
		{
			if(Time.time > StartTime)
			{
				if(Continue)
				{
					// Any touch or key press moves on, and disabling this component makes sure it
					// is acted on once.
					if(Input.touchCount > 0 || Input.anyKeyDown)
					{
						Continue = false;
						enabled = false;
						
						if(ShowMap)
						{
							MapBehaviour.Begin();
						}
						else
						{
							FinalText.BeginNarration();
							iTween.AudioTo(SingletonMusic.Instance.gameObject, 1f, 1f, 2f);
							Ambience.Play();
						}
						
						iTween.FadeTo(gameObject, 0f, 1f);
					}
				}
				
				if(Time.time > FrameTime)
				{
					switch(CurrentState)
					{
					case StageResumeState.ShowingText:
						FrameTime = Time.time + 0.02f;
						// TextCount counts finished rows; once it reaches the row count, only the
						// prompt is shown.
						if(TextCount < Texts.Count)
						{
							var currtext = Texts[TextCount];
							audio.Play();
							// The label's current length is the index of the next character to
							// add, so each tick adds one character.
							currtext.text += TextStrings[TextCount][currtext.text.Length];
							
							// A completed label switches to counting its number after a 0.7-second
							// pause.
							if(currtext.text.Length == TextStrings[TextCount].Length)
							{
								FrameTime = Time.time + 0.7f;
								CurrentState = StageResumeState.CountingPoints;
								CurrentNumber = 0;
							}
						}
						else
						{
							ClickToContinue.text = "TAP TO CONTINUE...";
							Continue = true;
						}
						break;
					case StageResumeState.CountingPoints:
						if(CurrentNumber <= PointNumbers[TextCount])
						{
						FrameTime = Time.time + 0.02f;
							audio.Play();
							
							// The step is the total divided by 50 in integer arithmetic. Example:
							// 4324 gives 86, so after 51 steps the count shows 4386; the next tick
							// fails the check above and the else branch writes the exact total.
							CurrentNumber += PointNumbers[TextCount]/50;
							
							PointsTexts[TextCount].text = CurrentNumber.ToString();
							
							// With a zero step the count stays at zero, so the row shows its total
							// and stops here rather than looping forever.
							if(CurrentNumber == 0)
							{
								PointsTexts[TextCount].text = PointNumbers[TextCount].ToString();
								CurrentState = StageResumeState.ShowingText;
								FrameTime = Time.time + 1f;
								TextCount++;
							}
						}
						else
						{
							// The last step can pass the total, so the row ends on the total itself.
							PointsTexts[TextCount].text = PointNumbers[TextCount].ToString();
							CurrentState = StageResumeState.ShowingText;
							// Half a second passes before the next label starts typing.
							FrameTime = Time.time + 0.5f;
							TextCount++;
						}
						break;
					}
				}
			}
		}
	}
}
