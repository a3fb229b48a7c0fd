/*
 * Steers a character with the shared arrow controller: x turns it, and y times Power drives the
 * walk speed and the footsteps.
 */
using UnityEngine;

public class Princess2DMovement : MonoBehaviour
{

    protected Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Cubing x keeps its sign but damps small input, so x 0.5 turns at 0.125 of full;
        // multiplying by y reverses the turn when moving backward.
        gameObject.transform.Rotate(0, Mathf.Pow(ArrowControllerBehavior.CurrentController.Coords.x, 3) * ArrowControllerBehavior.CurrentController.Power * ArrowControllerBehavior.CurrentController.Coords.y * Mathf.Rad2Deg * Time.deltaTime * 5, 0);

        animator.SetFloat("Speed", ArrowControllerBehavior.CurrentController.Coords.y * ArrowControllerBehavior.CurrentController.Power);

        // Footsteps play only while the product is positive, that is, while moving forward.
        if (ArrowControllerBehavior.CurrentController.Coords.y * ArrowControllerBehavior.CurrentController.Power > 0)
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }else if (audio.isPlaying)
        {
            audio.Stop();
        }
    }
}
