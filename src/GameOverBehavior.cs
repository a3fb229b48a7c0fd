/*
 * Game-over screen that fades in from black, types out a message one character every 0.05 s after
 * a 3 s pause, and flips the duke picture between two textures every 0.15 s. A tap during typing
 * jumps to all but the last two characters. Once the whole message is shown, a tap fades the
 * camera and music out, and the fade's completion loads "Continue".
 */
using UnityEngine;

public class GameOverBehavior : MonoBehaviour {

    public Texture DukeAnim2;
    public Texture2D Black;

    private Texture DukeAnim1;

    private GUITexture DukeAnim;
    private GUIText LabelText;

    private float DukeTime;
    private bool DukeBool;

    private float LabelTime;

    private int LabelCount;
    private string Label = "You lose! \n \nYou will never get your\nprincess back!\nShe'll marry me! \n \nTap to Continue...";

    private char LineBreak;

    private GameObject Music;

	// Use this for initialization
	void Start () {
        DukeAnim = transform.Find("PrinceDie").guiTexture;
        DukeTime = Time.time;

        DukeAnim1 = DukeAnim.texture;
        LabelText = transform.Find("YouLose").guiText;
        LabelText.text = string.Empty;

        LabelTime = Time.time + 3f;

        Music = transform.Find("countdownMusic").gameObject;

        iTween.CameraFadeAdd(Black);
        iTween.CameraFadeFrom(1, 2);
	}

    private void PassScene()
    {
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 1f, "oncomplete", "FadeOutComplete", "oncompletetarget", gameObject));
        iTween.AudioTo(Music, 0f, 1f, 1f);
    }

    private void FadeOutComplete()
    {
        Application.LoadLevel("Continue");
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.touchCount > 0 || Input.anyKeyDown)
        {
            if (LabelCount < Label.Length-2)
            {
                // Stopping two characters short means the same tap never also passes the scene;
                // typing resumes from here on the next tick.
                LabelCount = Label.Length-2;
                LabelText.text = Label.Substring(0, LabelCount);
            }
        }

        if (Time.time > LabelTime)
        {
            
            if (LabelCount < Label.Length)
            {
                // The next character is scheduled 0.05 s later.
                LabelTime = Time.time + 0.05f;
                
                LabelText.text += Label[LabelCount];
                LabelCount++;
            }else if ( Input.touchCount > 0 || Input.anyKeyDown)
            {
                PassScene();
                // Passes once, even while the finger stays down.
                LabelTime = float.MaxValue;
            }
        }

        if (Time.time > DukeTime)
        {
            DukeTime = Time.time + 0.15f;
            // Toggling every 0.15 s alternates the picture's starting texture with DukeAnim2.
            DukeBool = !DukeBool;
            if (DukeBool)
            {
                DukeAnim.texture = DukeAnim1;
            }
            else
            {
                DukeAnim.texture = DukeAnim2;
            }
        }
	}
}
