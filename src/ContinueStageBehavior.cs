/*
 * Runs a continue-countdown screen. A digit picture counts down from 9 to 1 through a chain of
 * iTween fades, while a caption alternates between the continue count and a tap prompt, and the
 * prince picture flickers faster and faster. Start loads the textures and makes the first
 * FaderOutComplete call. Each FaderOutComplete starts a fade-in whose completion calls
 * FaderInComplete, which starts a fade-out that calls FaderOutComplete again, about 1.5 s per
 * digit. A tap before the countdown ends loads "InApp"; when it ends, the prince dies and "Day5"
 * loads after the exit fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContinueStageBehavior : MonoBehaviour {

    public GUITexture PrincePic;
    public AudioSource Dying;
    public Texture PrinceTexture;
    public Texture PrinceAnim;

    public GUIText InsertCoinText;

    List<Texture> Textures;
    Texture Died;
    GUITexture Pic;

    int Count;

    bool Anim;
    float AnimTime;

    bool CountFinish;
    float startTime = 3f;
    float animRate = 0.5f;
    float Continues;

	// Use this for initialization
	void Start () {
        // Count is decremented before each digit is shown, so it indexes Textures 9 down to 1, and
        // reaching 0 ends the countdown.
        Count = 10;
        Pic = transform.Find("img").guiTexture;

        Died = Resources.Load("ContinueDie") as Texture;
        PrinceAnim = Resources.Load("ContinueAnim") as Texture;

        PrinceTexture = PrincePic.texture;
        

        Textures = new List<Texture>();

        for (int i = 0; i < 10; i++)
        {
            Textures.Add(Resources.Load("Continue" + i) as Texture);
        }

        Continues = 0;

        
        FaderOutComplete();
	}

    void FaderOutComplete()
    {

        // Parity alternates the caption: with Count 10 the first call shows the continues count,
        // with 9 it shows the tap prompt, and so on.
        if (Count % 2 == 0)
        {
            InsertCoinText.text = string.Format("Continues ({0})", Continues.ToString());
        }
        else
        {
            if (Continues > 0)
            {
                InsertCoinText.text = "Tap to Use Continue";
            }
            else
            {
                InsertCoinText.text = "Tap to Insert Coin";
            }
        }


        Count--;
        if (Count > 0)
        {
            Pic.texture = Textures[Count];

            // A 0.5 s delay plus a 0.5 s fade-in; FaderInComplete then fades out over 0.5 s.
            iTween.FadeTo(gameObject, iTween.Hash( "delay", 0.5f ,  "amount", 1, "time", 0.5f, "oncomplete", "FaderInComplete", "oncompletetarget", gameObject));
           
        }
        else
        {
            // Set first so that Update stops taking taps and stops the flicker during the death
            // sequence.
            CountFinish = true;
            Dying.volume = 1;
            Dying.Play();
            PrincePic.texture = Died;
            PrincePic.color = new Color(1f, 1f, 1f, 1f);
            iTween.ColorTo(PrincePic.gameObject, new Color(0.5f, 0.5f, 0.5f, 0.5f), 1);
            // A two-second pause, then a one-second fade-out whose completion loads the next
            // scene.
            iTween.FadeTo(gameObject, iTween.Hash("delay",2f, "amount", 0, "time", 1f, "oncomplete", "ExitFaderComplete", "oncompletetarget", gameObject));
        }
    }

    void ExitFaderComplete()
    {
        Application.LoadLevel("Day5");
    }

    void FaderInComplete()
    {
        Pic.texture = Textures[Count];
        iTween.FadeTo(gameObject, iTween.Hash( "amount", 0, "time", 0.5f, "oncomplete", "FaderOutComplete", "oncompletetarget", gameObject));
    }

	// Update is called once per frame
	void Update () {
        if (!CountFinish)
        {
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                Application.LoadLevel("InApp");
            }

            if (Time.time > AnimTime)
            {
                AnimTime = Time.time + animRate;
                // Each toggle shortens the next interval by 0.005 s (0.5, 0.495, 0.49 s), so the
                // flicker speeds up over time.
                animRate -= 0.005f;
                Anim = !Anim;
                if (Anim)
                {
                    PrincePic.texture = PrinceAnim;

                    Continues = 0;
                }
                else
                {
                    PrincePic.texture = PrinceTexture;
                }
            }
        }

        
	}
}
