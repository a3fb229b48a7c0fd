/*
 * Shows a one-time achievement banner: a ribbon slides in and its message is typed out one
 * character per frame, then the banner slides away and hides itself. ShowAchievement is static and
 * acts through the instance stored in Start, so Start must have run before any call. The
 * PlayerPrefs key named by the achievement id is the record that it was shown, so each id is
 * announced once. Update drives the typing and the timing of the hide, and an iTween callback to
 * HideComplete ends the cycle.
 */
using UnityEngine;

public class AchievementUnlocked : MonoBehaviour
{
	private GUITexture Ribbon;
	private GUIText Text;
		
	private string LabelText;
	
	private float LabelTime;
	
	/// <summary>
	/// Holding the maximum value keeps the hide check in Update false until the first character has
	/// been typed.
	/// </summary>
	private float TextFinish = float.MaxValue;
	
	/// <summary>
	/// The most recently started instance; every static call and both iTween moves act on it.
	/// </summary>
	private static AchievementUnlocked Current;
	
	private bool isShowing;
	
	private int TextCount;
	
	private float RibbonPosition;
	
	private Rect RibbonPixelRect;
	private Rect TextPixelRect;
	
	// Use this for initialization
	void Start ()
	{
		Current = this;
		
		
		
		Ribbon = transform.Find("Ribbon").guiTexture;
		Text = transform.Find("Text").guiText;
		
		RibbonPixelRect = Ribbon.pixelInset;
		TextPixelRect = Ribbon.pixelInset;
		
		Ribbon.enabled = false;
		Text.enabled = false;
	}
	
	void OnGUI()
	{
	}
	
	public static void ShowAchievement(string AchievemntId, string text)
	{
		// The key is written only after the banner is set up, so a second call with the same id
		// does nothing.
		if(!PlayerPrefs.HasKey(AchievemntId))
		{
			Current.enabled = true;
			Current.Ribbon.enabled = true; 
			Current.Text.enabled = true;
		
			Current.LabelTime = Time.time; 
			iTween.MoveTo(Current.gameObject, new Vector3(0f, 0f, -0.4f), 2f);
		
			Current.isShowing = true;
			// Wraps the message at 45 characters per line before it is typed.
			Current.LabelText = Current.LineBreaks(text, 45);
			
			Current.Text.text = string.Empty;
			Current.TextCount = 0;
			
			Current.TextFinish = float.MaxValue;
			
			PlayerPrefs.SetInt(AchievemntId, 1);
			PlayerPrefs.Save();
		}
	}
	
	// Update is called once per frame
	void Update ()
	
	{
		if(isShowing)
		{
			// Typing starts one second after ShowAchievement, while the two-second slide-in is
			// still running.
			if(Time.time > LabelTime  + 1.0f)
			{
				if(TextCount < LabelText.Length)
				{
					Text.text += LabelText[TextCount];
					TextCount++;
					// Each new character pushes the hide time forward, so the banner leaves three
					// seconds after the last character appears.
					TextFinish = Time.time + 3f;
				}
			}
			
			if(Time.time > TextFinish)
			{
				// HideComplete is found by name as an iTween callback, so renaming it breaks the
				// hide.
				iTween.MoveTo(Current.gameObject, iTween.Hash("position" , new Vector3(0f, -0.4f, 0f), "time", 2f, "oncomplete", "HideComplete", "oncompletetarget", gameObject)); 
				// Clearing the flag keeps Update from starting the slide-out again on every later
				// frame.
				Current.isShowing = false;
			}
		}
	}
	
	private void HideComplete()
	{
		Current.enabled = false;
			Current.Ribbon.enabled = false; 
			Current.Text.enabled = false;
	}
	
	/// <summary>
	/// Replaces a space with a newline near each line's end, scanning backwards from the limit for
	/// a space. Example: a 50-character message with a space at index 45 gets a newline there;
	/// beginLine becomes 47 and scan becomes 92, which is past the end, so the loop stops. Messages
	/// no longer than charsPerLine are returned unchanged.
	/// </summary>
	public string LineBreaks(string message, int charsPerLine)
	{
		string result = message;
		bool finished = false;
		int scan = charsPerLine;
		int beginLine = 0;

		if(result.Length > charsPerLine)
		{
			while(!finished)
			{
				if (result[scan] == ' ')
				{
					// A newline already inside the current window starts the next line from there
					// instead of adding one.
					int previousLineBreak = result.Substring (beginLine, charsPerLine).IndexOf("\n");
					if (previousLineBreak != -1)
					{
						beginLine += previousLineBreak + 2;
						scan = beginLine+charsPerLine;
					}
					else
					{
						beginLine = scan+2;
						result = result.Remove (scan,1);
						result = result.Insert (scan, "\n");
						scan = beginLine+charsPerLine;
					}
					if (scan >= result.Length)
					{
						finished = true;
					}
				}
				else
				{
					scan--;
					// A line with no space is left as it is.
					if (scan < beginLine)
					{
						finished = true;
					}
				}
			}
		}
		return result;
	}
}
