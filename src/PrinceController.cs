/*
 * Moves a side-scrolling prince with the shared arrow controller and its A and B buttons.
 * FixedUpdate turns him left or right, moves the rigidbody by Velocity and casts a ray down to
 * find the ground. Update uses that hit to smooth a target cube, play footsteps and clear one-shot
 * animator flags. Button A jumps only near the ground, and button B starts an attack from idle or
 * walk.
 */
using UnityEngine;

public class PrinceController : MonoBehaviour {

    public ArrowControllerBehavior Sticks;
    public float Velocity = 70.0f;
    protected Animator animator;

    public GameObject TargetCube;

    float z;
    Vector3 TargetSmoothPos;
    Vector3 TargetPos;
    RaycastHit rayHit;

	// Use this for initialization
	void Start () {

        Sticks.PadButtonAPressed += new System.EventHandler(Sticks_PadButtonAPressed);
        Sticks.PadButtonBPressed += new System.EventHandler(Sticks_PadButtonBPressed);
        animator = GetComponent<Animator>();

        animator.SetLayerWeight(1, 1f);

        TargetSmoothPos = TargetCube.transform.position;
        TargetPos = TargetCube.transform.position;

        gameObject.transform.forward = Vector3.right;
	}

    void Sticks_PadButtonBPressed(object sender, System.EventArgs e)
    {
        // Attack is only requested from Idle or Walk; Update clears the flag once layer 1 reaches
        // its Attack state.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle") || animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Walk"))
        {
            animator.SetBool("Attack", true);

        }
    }

    void Sticks_PadButtonAPressed(object sender, System.EventArgs e)
    {
        // The ray starts one unit above the prince, so a hit closer than 1.2 means the ground is
        // within about 0.2 below him.
        if (rayHit.distance < 1.2)
		rigidbody.AddForce(Vector3.up * 430);
    }

    void FixedUpdate()
    {
        animator.SetFloat("Speed", ArrowControllerBehavior.CurrentController.Power);

        Vector3 dir = new Vector3(ArrowControllerBehavior.CurrentController.Coords.x, 0, 0);

        // Facing only changes while there is horizontal input, so he keeps his last direction when
        // the stick is released.
        if (dir.magnitude != 0)
            gameObject.transform.forward = dir;


        if (ArrowControllerBehavior.CurrentController.Power != 0)
        {
            // Only the sign of x matters here; the step is always Velocity, not scaled by Power.
            if (ArrowControllerBehavior.CurrentController.Coords.x > 0)
            {
                rigidbody.position += Vector3.right * Velocity * Time.deltaTime;

            }
            else
                rigidbody.position -= Vector3.right * Velocity * Time.deltaTime;
        }

        Ray ray = new Ray(transform.position + Vector3.up, -Vector3.up);
        rayHit = new RaycastHit();

        Physics.Raycast(ray, out rayHit);
        

    }
	
	// Update is called once per frame
	void Update () {

        if (rayHit.collider != null)
        {
            Vector2 temp = transform.position;
            // The target height is a third of the prince's height above the hit object's origin,
            // plus 0.1.
            temp.y = (transform.position.y - rayHit.collider.transform.position.y)/3 + 0.1f;
            TargetPos = temp;
        }

        TargetCube.transform.position = TargetSmoothPos;
        // Each frame closes deltaTime*10/6 of the gap, about 2.8% at 60 fps, which gives an eased
        // follow.
        TargetSmoothPos = TargetSmoothPos - ((TargetSmoothPos - TargetPos) / 6) * (Time.deltaTime * 10);

        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Jump"))
        {
            if (ArrowControllerBehavior.CurrentController.Power > 0.05)
            {
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
            else
            {
                audio.Stop();
            }
        }
        else
        {
            // During a jump the footsteps keep their current state, and the Jump flag is cleared
            // once that state is entered.
            animator.SetBool("Jump", false);
        }

        if (animator.GetCurrentAnimatorStateInfo(1).IsName("Layer2.Attack"))
        {
            animator.SetBool("Attack", false);
        }

	}
}
