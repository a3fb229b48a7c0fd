/*
 * Makes a crow fly off when Target comes within TriggerDistance, playing its sound once. Five
 * seconds later it grants the "Crow1" achievement and destroys itself.
 */
using UnityEngine;

public class CrowBahevior : MonoBehaviour
{
	public GameObject Target;
	public float TriggerDistance = 2f;
	
	protected Animator animator;
	
	private bool isEnd;
	private float EndTime;
	
	void Start()
	{
		animator = GetComponent<Animator>();
	}
	
	void Update()
	{
		if(!isEnd)
		{
			// Distance is measured in world units between the two positions.
			if((Target.transform.position - transform.position).magnitude < TriggerDistance)
			{
				animator.SetBool("GoFly", true);
				EndTime = Time.time + 5f;
				// The flag stops the trigger from firing again, and it moves Update into the
				// countdown branch.
				isEnd = true;
				
				audio.Play();
			}
		}
		else
		{
			if(Time.time > EndTime)
			{
				AchievementUnlocked.ShowAchievement("Crow1", "Not even the birds");
				Destroy(this.gameObject);
			}
		}
	}
}
