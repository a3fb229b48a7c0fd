using UnityEngine;

/// <summary>
/// Opens the pause menu from a game scene with Escape (the phone's back key) while ActivatePause is on.
/// </summary>
public class SceneBehavior : MonoBehaviour
{
	public bool ActivatePause = true;
	
	// Update is called once per frame
	void Update ()
	{
		if(ActivatePause && !PauseBehaviour.IsPaused && Input.GetKeyDown(KeyCode.Escape))
		{
			PauseBehaviour.GoPause();
		}
	}
}
