/*
 * Runs the end credits. Entries are built from a text asset, two lines at a time. After 52 seconds
 * each entry is faded in, held and faded out in turn by chained iTween value tweens. After 150
 * seconds the camera fades to FadeTexture. OnGUI draws the current entry with the alpha that the
 * tweens keep updating.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CreditsBehaviour : MonoBehaviour
{
	List<TextAndTime> Texts;
	
	public GUIStyle Style;
	private TextAndTime CurrentText;
	
	private Color AlphaColor;
	private Rect LabelRect;
	public Texture2D FadeTexture;
	
	public float TextWidth = 600f;
	
	private float GUIScale;
	
	private float AlphaValue;
	
	private int CurrentTextIndex;
	
	public TextAsset Credits;
	
	private float InternalTextWidth;
	
	public event EventHandler NarrationCompleted;
	private bool Iniciated;
	
	private bool FaderIniciated;
	
	private float StartTime;
	
	private float FaderOutTime;
	
	// Use this for initialization
	void Start ()
	{
		ReadCredits();
		
		AlphaColor = Color.white;
		AlphaColor.a = 0f;
		
		
		// CurrentText stays null when the asset has no lines, and OnGUI then draws nothing.
		if(Texts != null && Texts.Count > 0)
        {
            CurrentText = Texts[CurrentTextIndex];
		}
		
		
        
		CalculateInternalTextWidth();
		
		GUIScale = ResolutionBevahivour.MainScale;
		// The first entry is centred horizontally, 50 scaled pixels above the bottom of the
		// screen.
		LabelRect = new Rect((ResolutionBevahivour.ActualResolution.x - InternalTextWidth * GUIScale) / 2f, ResolutionBevahivour.ActualResolution.y - (50f * GUIScale), InternalTextWidth * GUIScale, 100f);
		
		// Both times are measured from scene start, so narration begins at 52 seconds and the fade
		// at 150.
		StartTime = Time.time + 52f;
		
		FaderOutTime = Time.time + 150f;
		
		// The font is scaled once here; running Start again would scale it twice.
		Style.fontSize = (int)(Style.fontSize * GUIScale);
	}
	
	void Update()
	{
		if(!Iniciated)
			if(Time.time > StartTime)
			{
				Iniciated = true;
				
				BeginNarration();
			}
		
		if(!FaderIniciated)
			if(Time.time > FaderOutTime)
			{
				FaderIniciated = true;
				
				iTween.CameraFadeAdd(FadeTexture);
				iTween.CameraFadeTo(1f, 50);
				
			}
	}
	
	private void ReadCredits()
	{
		Texts = new List<TextAndTime>();
		
		using (StringReader reader = new StringReader(Credits.text)) 
		{
        	string line;
        	while ((line = reader.ReadLine()) != null)
			{
				// Each entry joins a line with the one after it. With an odd line count, the last
				// ReadLine returns null, which joins as an empty string.
				Texts.Add(new TextAndTime{Text = line + "\r\n" + reader.ReadLine(), Time = 2.5f});
        	}
		}
	}

	private void CalculateInternalTextWidth()
	{
		// The label width is the text's natural width, capped at TextWidth.
		if(Style.CalcSize(new GUIContent(CurrentText.Text)).x < TextWidth)
		{
			InternalTextWidth = Style.CalcSize(new GUIContent(CurrentText.Text)).x;
		}
		else
		{
			InternalTextWidth = TextWidth;
		}
	}
	
	public void BeginNarration()
	{
		if(Texts != null && Texts.Count > 0)
		{
			enabled = true;
			FadeIn();
		}
	}
	
	/// <summary>
	/// Called by name from the iTween value tweens on each step, with the alpha from 0 to 1.
	/// </summary>
	private void UpdateValue(float value)
	{
		AlphaColor.a = value;
	}
	
	private void CompleteFadeOutAlphaAnim()
	{
		CurrentTextIndex++;
		if(CurrentTextIndex < Texts.Count)
		{
			CurrentText = Texts[CurrentTextIndex];
			
			CalculateInternalTextWidth();
			
			// Later entries sit at the right edge with a 50-pixel scaled margin, unlike the
			// centred first one.
			LabelRect = new Rect(ResolutionBevahivour.ActualResolution.x - InternalTextWidth * GUIScale - (50f * GUIScale), ResolutionBevahivour.ActualResolution.y - (50f * GUIScale), InternalTextWidth * GUIScale, 0f);
			
			FadeIn();
		}
		else
		{
			//Story telling has end
			if(NarrationCompleted != null)
				NarrationCompleted(this, EventArgs.Empty);
			
			enabled = false;
		}
	}
	
	private void CompleteFadeInAlphaAnim()
	{
		// The last entry gets no fade-out: it stays on screen until the screen fades.
		if(CurrentTextIndex < Texts.Count - 1)
		{
			FadeOut();
		}
	}
	
	private void FadeIn()
	{
		// Each entry waits two seconds, then fades in over two; its completion leads to FadeOut,
		// whose completion moves to the next entry.
		iTween.ValueTo (gameObject, iTween.Hash(
        "delay", 2f,
        "from", 0f,
        "to", 1f,
        "onupdatetarget", gameObject,
        "onupdate", "UpdateValue",
        "time", 2,
        "oncomplete", "CompleteFadeInAlphaAnim",
        "oncompletetarget", gameObject));
	}
	
	private void FadeOut()
	{
		// The entry stays fully visible for its Time, 2.5 seconds as read, then fades out over one
		// second.
		iTween.ValueTo (gameObject, iTween.Hash(
        "delay", CurrentText.Time,
        "from", 1f,
        "to", 0f,
        "onupdatetarget", gameObject,
        "onupdate", "UpdateValue",
        "time", 1,
        "oncomplete", "CompleteFadeOutAlphaAnim",
        "oncompletetarget", gameObject));
	}
	
	void OnGUI()
   	{
       if(CurrentText != null)
       {
       		// GUI.color applies the tweened alpha to the label drawn next.
       		GUI.color = AlphaColor;
			GUI.Label(LabelRect, CurrentText.Text, Style);
       }
   	}
}
