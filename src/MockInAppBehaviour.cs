/*
 * Runs a two-phase offer screen in IMGUI with one shared alpha. The first phase fades in a title,
 * an image and two buttons. Cancel loads the Continue level, and buy switches to a full-screen
 * message with a heart. Once that message has fully appeared, clicking it fades everything out,
 * stores Continues = 1 in PlayerPrefs and loads Day5.
 */
using UnityEngine;

public class MockInAppBehaviour : MonoBehaviour
{
	Rect TitleRect;
	public string Title;
	public string BuyedMsg;
	Rect imgRect;
	public Texture img;
	Rect buttonBuyRect;
	public Texture ButtonTexture;
	public Texture Heart;
	public string BuyButtonText;
	Rect buttonCancelRect;
	Rect BigButtonRect;
	Rect HeartRect;
	public string CancelButtonText;
	public GUIStyle Style;
	public GUIStyle ButtonStyle;
	bool ContinueBuyed = false;
	float Scale = 4;
	Color GUIColor;
	float FadeTime;
	bool fade;
	bool go;

	// Use this for initialization
	void Start ()
	{
		GUIColor = new Color(1,1,1,0);
		
		Vector2 StringSize = new Vector2(400 * ResolutionBevahivour.MainScale, 100 * ResolutionBevahivour.MainScale);
		
		// The font size is scaled once here, and both styles share it.
		Style.fontSize = (int)(Style.fontSize * ResolutionBevahivour.MainScale);
		ButtonStyle.fontSize = Style.fontSize;
		// Height stays at 30 unscaled pixels while width and top follow MainScale.
		TitleRect = new Rect((ResolutionBevahivour.ActualResolution.x - 650 * ResolutionBevahivour.MainScale)/2, 20 * ResolutionBevahivour.MainScale, 650 * ResolutionBevahivour.MainScale, 30);
		
		imgRect = new Rect(100 * ResolutionBevahivour.MainScale, (ResolutionBevahivour.ActualResolution.y - img.height * Scale * ResolutionBevahivour.MainScale)/2, img.width * ResolutionBevahivour.MainScale * Scale, img.height * ResolutionBevahivour.MainScale * Scale);
		
		// Buy and cancel share a 400 by 100 scaled size. They sit 60 scaled pixels above and below
		// the vertical centre, 80 from the right edge.
		buttonBuyRect = new Rect (ResolutionBevahivour.ActualResolution.x - StringSize.x - 80 * ResolutionBevahivour.MainScale, (ResolutionBevahivour.ActualResolution.y - StringSize.y)/2 - 60 * ResolutionBevahivour.MainScale, StringSize.x, StringSize.y);
		buttonCancelRect = new Rect (ResolutionBevahivour.ActualResolution.x - StringSize.x - 80 * ResolutionBevahivour.MainScale, (ResolutionBevahivour.ActualResolution.y - StringSize.y)/2 + 60 * ResolutionBevahivour.MainScale, StringSize.x, StringSize.y);
		
		BigButtonRect = new Rect (30 * ResolutionBevahivour.MainScale, 100 * ResolutionBevahivour.MainScale, ResolutionBevahivour.ActualResolution.x - 60 * ResolutionBevahivour.MainScale, ResolutionBevahivour.ActualResolution.y - 200 * ResolutionBevahivour.MainScale);
		
		HeartRect = new Rect((ResolutionBevahivour.ActualResolution.x - Heart.width * 6 * ResolutionBevahivour.MainScale)/2,(ResolutionBevahivour.ActualResolution.y - Heart.height * 6 * ResolutionBevahivour.MainScale)/2 - 150 * ResolutionBevahivour.MainScale, Heart.width * 6 * ResolutionBevahivour.MainScale, Heart.height * 6 * ResolutionBevahivour.MainScale);
	}
	
	void OnGUI()
	{
		GUI.color = GUIColor;
		if(!ContinueBuyed)
		{
			if(GUIColor.a < 1)
			{
				// At 0.3 per second the first phase fully appears in about 3.3 seconds.
				GUIColor.a += 0.3f * Time.deltaTime;
			}
			GUI.Label(TitleRect, Title, Style);
			GUI.DrawTexture(imgRect, img);
			if(GUI.Button(buttonBuyRect, BuyButtonText, ButtonStyle))
			{
				Style.fixedWidth = BigButtonRect.width;
				ContinueBuyed = true;
				FadeTime = Time.time + 10f;
				// Starting below zero delays the message: at 0.1 per second it stays invisible for
				// 6 seconds and is fully shown after 16, when go becomes true.
				GUIColor.a = -0.6f;
			}
			if(GUI.Button(buttonCancelRect, CancelButtonText, ButtonStyle))
			{
				//diga não
				Application.LoadLevel("Continue");
			}
			
		}
		else
		{
			if(GUIColor.a < 1)
			{
				GUIColor.a += 0.1f * Time.deltaTime;
			}
			else
			{
				go = true;
			}
			Style.fixedWidth = BigButtonRect.width;
			// Clicks before go are consumed without effect.
			if(GUI.Button(BigButtonRect, BuyedMsg, Style) && go)
			{
				fade = true;
			}
			GUI.DrawTexture(HeartRect, Heart);
		}
		if(fade)
		{
			// The branch above still adds 0.1 per second once alpha is under 1, so the net fade is
			// about 0.2 per second, roughly 5 seconds from full.
			GUIColor.a -= 0.3f * Time.deltaTime;
			if(GUIColor.a < 0)
			{
				fade = false;
				
				PlayerPrefs.SetInt("Continues",1);
				PlayerPrefs.Save();
				
				Application.LoadLevel("Day5");
			}
		}
	}
}
