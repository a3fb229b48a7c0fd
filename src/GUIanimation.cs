/*
 * Drives the scene's GUI. It plays the stage-title animation 3 s and the days-left animation 8 s
 * after Start, keeps the end message centred, and swaps message lines with fades. setMsg stores
 * the next line and fades the current one out; the fade's completion swaps the text and fades it
 * back in.
 */
using UnityEngine;

//Animações da Gui, falas do Duque e Textos.
public class GUIanimation : MonoBehaviour {
    public GUITexture stageText;
    public GUITexture daysleft;
    public GUIText EndMsg;

    public string[] Msgs;

    Animation stageTextAnimation;
    Animation daysLeftAnimation;

    float StartTime;
    // Use this for initialization
    void Start()
    {

        Msgs = new string[] {
        "But...",
        "What about the princess?",
        "... ",
        "Is she sad? Is she lonely?",
        "There's a sure thing",
        "She waits",
        "She Hopes"
    };

        StartTime = Time.time;
        daysLeftAnimation = daysleft.animation;

        stageTextAnimation = stageText.animation;

        // Stopped here so that they only start when Update reaches their delays.
        stageTextAnimation.Stop();
        daysLeftAnimation.Stop();

        EndMsg.text = Msgs[0];
        // The first line is faded out over one second right away.
        iTween.FadeTo(EndMsg.gameObject, 0, 1);
    }
	
    string nextMsg;
    //Passa o texto para o fade out
    public void setMsg(int MsgNumber)
    {
        // Index into Msgs; the shown text only changes once the fade-out ends.
        nextMsg = Msgs[MsgNumber];
        iTween.FadeTo(EndMsg.gameObject, iTween.Hash("amount", 0, "time", 1, "oncomplete", "MsgFaderOutComplete", "oncompletetarget", gameObject));

    }

    //Troca o Texto atravez do Fade out
    void MsgFaderOutComplete()
    {
        EndMsg.text = nextMsg;
        // One second with the text hidden, then a one-second fade-in.
        iTween.FadeTo(EndMsg.gameObject, iTween.Hash("delay",1,"amount", 1, "time", 1));
    }


    bool stageTextStarted;
    bool daysLeftStarted;
	// Update is called once per frame
	void Update () {

        Rect screenRect = EndMsg.GetScreenRect();
        Vector2 off = EndMsg.pixelOffset;
        // Offsetting by half the text's screen size each frame keeps it centred on its anchor as
        // the text changes length.
        off.x = -screenRect.width / 2;
        off.y = (screenRect.height / 2);

        EndMsg.pixelOffset = off;

        if (Time.time > StartTime + 3)
        {
            if (!stageTextStarted)
            {
                stageTextStarted = true;
                stageTextAnimation.Play();
            }
        }

        if (Time.time > StartTime + 8)
        {
            if (!daysLeftStarted)
            {
                daysLeftStarted = true;
                daysLeftAnimation.Play();
            }
        }
	}
}
