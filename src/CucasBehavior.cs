/*
 * Moves each child object on a random wander at 0.5 units per second. A child is turned back
 * toward Target when it strays more than 3 units away. A child that comes within 0.2 units of
 * PrincessFootTarget while the arrow controller's Power is non-zero is removed with a puff and a
 * sound and counted. Once every starting child has been counted, a flag is set.
 */
using UnityEngine;

public class CucasBehavior : MonoBehaviour
{
	
	public GameObject Target;
	public GameObject PrincessFootTarget;
	
	private int CucasAchievementCount;
	private int CucasCount;
	private bool CucasAchievementRaised;
	
	public Transform Puff;
	
	// Use this for initialization
	void Start ()
	{
		// Taken once, before any child is destroyed, so it is the total to reach.
		CucasCount = transform.childCount;
	}
	
	// Update is called once per frame
	void Update ()
	{
		foreach(Transform child in this.transform)
		{
			// A random turn of up to ten degrees each frame gives the wandering path.
			child.Rotate(Vector3.up, Random.Range(-10f, 10f));
			
			child.position += child.forward * 0.5f * Time.deltaTime;
			
			var distanceFromTarget = child.position - Target.transform.position;
			
			if(distanceFromTarget.magnitude > 3f)
			{
				child.forward = Target.transform.position - child.position;
			}
			
			var distanceFromPrincessTarget = child.position - PrincessFootTarget.transform.position;
			if(distanceFromPrincessTarget.magnitude < 0.2f && ArrowControllerBehavior.CurrentController.Power != 0f)
			{			
				CucasAchievementCount++;
				Instantiate(Puff, child.position, child.rotation);
				audio.Play();
				// Unity destroys the child at the end of the frame, so it is still visited until
				// then.
				Destroy(child.gameObject);
			}
		}
		
		if(!CucasAchievementRaised)
		{
			 
			// Only the flag is set here; no achievement call is made.
			if(CucasAchievementCount >= CucasCount)
			{
				CucasAchievementRaised = true;
			}
		}
	}
}
