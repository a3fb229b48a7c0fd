/*
 * Reads the narration asset line by line into captions, then chains iTween value tweens over them.
 * Each line fades in over one second. FadeOut then holds the line for its Time and fades it out
 * over one second, and that tween's oncomplete calls ShowNextText for the next line. OnGUI draws
 * the current caption with the tweened alpha. iTween reaches UpdateValue, FadeOut and ShowNextText
 * by their string names, so renaming any of them breaks the chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Narration: BeginNarration shows the text asset's lines one after another, each fading in, staying
/// for its time and fading out, then raises NarrationCompleted once.
/// </summary>
public class NarrationTextBehaviour : MonoBehaviour
{
	public TextAsset Narration;
	public GUIStyle Style;
	/// <summary>
	/// Every line gets this same hold time, read when BeginNarration runs, so a line lasts TextTime
	/// + 2 seconds in all (4.5 s by default).
	/// </summary>
	public float TextTime = 2.5f;
	public float TextWidth = 600f;
	
	public event EventHandler NarrationCompleted;
	
	List<TextAndTime> Texts;
	private TextAndTime CurrentText;
	private int CurrentTextIndex;
	private Color AlphaColor;
	private Rect LabelRect;
	
	public void BeginNarration()
	{
		Texts = new List<TextAndTime>();
		
		using (StringReader reader = new StringReader(Narration.text))
		{
			string line;
			// Empty lines become blank captions too. An empty asset gives no lines, so
			// ShowNextText raises NarrationCompleted at once.
			while ((line = reader.ReadLine()) != null)
			{
				Texts.Add(new TextAndTime{Text = line, Time = TextTime});
			}
		}
		
		AlphaColor = new Color(1f, 1f, 1f, 0f);
		// Starts at -1 so the increment in ShowNextText lands on index 0.
		CurrentTextIndex = -1;
		ShowNextText();
	}
	
	private void ShowNextText()
	{
		CurrentTextIndex++;
		if(CurrentTextIndex < Texts.Count)
		{
			CurrentText = Texts[CurrentTextIndex];
			
			float width = TextWidth * ResolutionBevahivour.MainScale;
			// Centres a box of TextWidth × 100, scaled. For example, MainScale 1 at 1280×720 gives
			// (340, 310, 600, 100).
			LabelRect = new Rect((ResolutionBevahivour.ActualResolution.x - width) / 2f, (ResolutionBevahivour.ActualResolution.y - 100f * ResolutionBevahivour.MainScale) / 2f, width, 100f * ResolutionBevahivour.MainScale);
			
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "onupdate", "UpdateValue", "oncomplete", "FadeOut"));
		}
		else
		{
			// A null CurrentText stops OnGUI drawing, and NarrationCompleted fires only from here.
			CurrentText = null;
			
			if(NarrationCompleted != null)
				NarrationCompleted(this, EventArgs.Empty);
		}
	}
	
	private void FadeOut()
	{
		iTween.ValueTo(gameObject, iTween.Hash("delay", CurrentText.Time, "from", 1f, "to", 0f, "time", 1f, "onupdate", "UpdateValue", "oncomplete", "ShowNextText"));
	}
	
	private void UpdateValue(float value)
	{
		// Only the alpha changes, so the label is tinted plain white with the tweened
		// transparency.
		AlphaColor.a = value;
	}
	
	void OnGUI()
	{
		if(CurrentText != null)
		{
			GUI.color = AlphaColor;
			GUI.Label(LabelRect, CurrentText.Text, Style);
		}
	}
}
