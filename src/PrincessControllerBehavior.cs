/*
 * Controls the princess from the shared arrow controller and drives her arm layer through the
 * "WalkArms" integer. Each frame, Update sets speed, footsteps and rotation from the controller's
 * smoothed angle, keeps the camera collider on her, and every 5 s picks a random arm gesture from
 * 1 to 9. Button A requests a cry (0) and button B a sigh (-2), written once the arm layer is out
 * of the Cry state. The cry and sigh sounds follow the layer state: when it leaves, they fade to
 * silence over 0.3 s, then CryComplete or SighComplete stops them and restores full volume.
 */
using UnityEngine;

public class PrincessControllerBehavior : MonoBehaviour {

	public float Velocity = 0.5f;
	public float AngleOffset;
	protected Animator animator;
	private GameObject CameraCollider;

    public AudioClip footSteps;

    public AudioSource Cry1;
    public AudioSource SighAudio;

    public float cryExitTime;

	// Use this for initialization
	void Start () {
        ArrowControllerBehavior.CurrentController.PadButtonAPressed += new System.EventHandler(CurrentController_PadButtonAPressed);
        ArrowControllerBehavior.CurrentController.PadButtonBPressed += new System.EventHandler(CurrentController_PadButtonBPressed);

		animator = GetComponent<Animator>();
		CameraCollider = transform.Find("CameraColliderPivot").gameObject;

        gameObject.audio.clip = footSteps;

        animator.SetLayerWeight(1, 1f);

        RandomTimeForArms = Time.time + 5f;
        animator.SetInteger("WalkArms", -1);
	}

    bool LetsCry;
    float RandomTimeForArms;
    int CryingType;

    void CurrentController_PadButtonBPressed(object sender, System.EventArgs e)
    {

        if (!SighAudio.isPlaying)
        {
            // No sigh is requested while the sigh is still playing or the arm layer is crying.
            if (!animator.GetCurrentAnimatorStateInfo(1).IsName("WalkArms.Cry"))
            {
                CryingType = -2;
                LetsCry = true;
            }
        }
    }

    void CurrentController_PadButtonAPressed(object sender, System.EventArgs e)
    {
        if (!Cry1.isPlaying)
        {
            CryingType = 0;
            // Counts each accepted cry press.
            CryAchivementCount++;
            LetsCry = true;
        }
    }

    private float ChangeTime;
    private int CryAchivementCount;
    private int State;

    private float LayerWallArmsWeight;
    private float LayerCryWeight;

	// Update is called once per frame
	void Update () {
		
		animator.SetFloat("Speed", ArrowControllerBehavior.CurrentController.Power);
        if (ArrowControllerBehavior.CurrentController.Power > 0)
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }
        else if (audio.isPlaying)
        {
            audio.Stop();
        }

		// SmoothAngle is in radians, so it is converted to degrees for the yaw.
		gameObject.transform.rotation = Quaternion.Euler(0, ArrowControllerBehavior.CurrentController.SmoothAngle * Mathf.Rad2Deg, 0);

		
		CameraCollider.transform.position = transform.position;


        if (!animator.GetCurrentAnimatorStateInfo(1).IsName("WalkArms.Walk"))
        {
            // Written whenever the arm layer is outside Walk, so a requested value is cleared once
            // the layer has moved to another state.
            animator.SetInteger("WalkArms",-1);
        }

        if (animator.GetCurrentAnimatorStateInfo(1).IsName("WalkArms.Cry"))
        {
            if (!Cry1.isPlaying)
            {
                Cry1.Play();
            }
        }
        else
        {
            if (Cry1.isPlaying)
            {
                iTween.AudioTo(Cry1.gameObject, iTween.Hash("volume",0, "pitch", 1, "time", 0.3f, "oncomplete", "CryComplete", "oncompletetarget", gameObject));
            }
        }

        if (animator.GetCurrentAnimatorStateInfo(1).IsName("WalkArms.Sigh"))
        {
            if (!SighAudio.isPlaying)
            {
                SighAudio.Play();
            }
        }
        else
        {
            if (SighAudio.isPlaying)
            {
                iTween.AudioTo(SighAudio.gameObject, iTween.Hash("volume", 0, "pitch", 1, "time", 0.3f, "oncomplete", "SighComplete", "oncompletetarget", gameObject));
            }
        }

        
        if (Time.time > RandomTimeForArms)
            {
                ChangeTime = Time.time;
                // Integer Range excludes the max, so State is 1 to 9.
                State = Random.Range(1, 10);
                RandomTimeForArms = Time.time + 5f;
                animator.SetInteger("WalkArms", State);
            }

        if (LetsCry)
        {
            // The request is held while the layer is in Cry and written once it leaves.
            if (!animator.GetCurrentAnimatorStateInfo(1).IsName("WalkArms.Cry"))
            {
                LetsCry = false;
                animator.SetInteger("WalkArms", CryingType);
            }
        }
        
	}

    private void CryComplete()
    {
        // Full volume is restored after the fade so that the next Play is heard.
        Cry1.volume = 1f;
        Cry1.Stop();
    }

    private void SighComplete()
    {
        SighAudio.volume = 1f;
        SighAudio.Stop();
    }
}
