/*
 * Runs the scene's flow. It starts the background music and fades in from black. When an object
 * named "prince" enters this trigger, it fades picture and music out, clears the play objects and
 * starts the narration. When the narration reports completion, NextScene loads "Day1". A timed
 * message path in Update reaches the same end after stepping GuiAnimation through messages 1 and
 * 2.
 */
using UnityEngine;

public class SceneWorkFlowBehaviour : MonoBehaviour {

    private GameObject Music;
    public NarrationTextBehaviour EndMsg;
    public GameObject Objects;
    public GUIanimation GuiAnimation;

    public Texture2D Black;
    public Texture2D White;

    public AudioClip AmbienceMusic;
    public AudioClip BackgroundMusic;

    public AsyncOperation LoadLevel;

    private bool startMsgs;
    private int msgCount;
    private float msgsTime;
    private bool isEnding;
    private float endTextTime;

    // Use this for initialization
    void Start()
    {
        // The music plays on the singleton's object, so clip and volume changes here act on that
        // shared source.
        Music = SingletonMusic.Instance.gameObject;


        Music.audio.clip = BackgroundMusic;
        Music.audio.loop = true;
        Music.audio.Play();

        iTween.CameraFadeAdd(Black);
        iTween.CameraFadeFrom(iTween.Hash("amount", 1, "time", 2, "oncomplete", "onFirstFadeComplete", "oncompletetarget", gameObject));

        EndMsg.NarrationCompleted += new System.EventHandler(EndMsg_NarrationCompleted);
    }

    void EndMsg_NarrationCompleted(object sender, System.EventArgs e)
    {
        NextScene();
    }

    void onFirstFadeComplete()
    {
        // The fade object is removed after the fade-in so it no longer covers the scene.
        iTween.CameraFadeDestroy();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "prince")
        {
            iTween.CameraFadeAdd(Black);
            // The music fades over 3 s, a second before the 4 s picture fade ends.
            iTween.AudioTo(Music, 0f, 1f, 3f);
            iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", 4, "oncomplete", "onFadeOutComplete", "oncompletetarget", gameObject));
        }
    }

    void onFadeOutComplete()
    {
        // The controller buttons are destroyed so they do not show during the narration.
        Destroy(ArrowControllerBehavior.CurrentController.ButtonA);
        Destroy(ArrowControllerBehavior.CurrentController.ButtonB);

        // Volume rises back to 1 over 10 s while the ambience clip loops.
        iTween.AudioTo(Music, 1f, 1f, 10f);
        Music.audio.clip = AmbienceMusic;
        Music.audio.loop = true;
        
        Music.audio.Play();

        Destroy(Objects);

        foreach (Transform t in Camera.mainCamera.transform)
        {
            Destroy(t.gameObject);
        }

        EndMsg.BeginNarration();
        // Set while the narration runs; NextScene clears it.
        PauseBehaviour.IsPaused = true;
    }

    // Update is called once per frame
    void Update ()
    {
        if (startMsgs)
        {
            // Messages 1 and 2 are shown 5 s apart; 5 s after that the camera fades and NextScene
            // runs.
            if (msgCount >= 2)
            {
                startMsgs = false;
                isEnding = true;
                endTextTime = Time.time;
            }
            else if (Time.time > msgsTime)
            {
                msgCount++;
                msgsTime = Time.time + 5f;
                GuiAnimation.setMsg(msgCount);
            }
        }

        if (isEnding)
        {
            if (Time.time > endTextTime + 5)
            {
                isEnding = false;
                iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", 1, "oncomplete", "NextScene", "oncompletetarget", gameObject));
            }
        }
    }

    void NextScene()
    {
        Application.LoadLevel("Day1");
        // Gravity and the pause flag are static, so they are reset here for the next scene.
        Physics.gravity = new Vector3(0, -10, 0);
        PauseBehaviour.IsPaused = false;
    }
}
