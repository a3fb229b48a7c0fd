/*
 * Plays a narration and loads the "Day6" scene when it completes.
 */
using System;
using UnityEngine;

public class StateResumeDeadBehaviour : MonoBehaviour{
	
	public NarrationTextBehaviour Narration;
	public AsyncOperation LoadLevel;
	public bool Load;
	
	// Use this for initialization
	void Start ()
	{
		// The handler is attached before the narration starts, so its completion is always
		// received.
		Narration.NarrationCompleted += new EventHandler(Narration_NarrationCompleted);
		Narration.BeginNarration();
	}

	void Narration_NarrationCompleted (object sender, EventArgs e)
	{
		Application.LoadLevel("Day6");
	}	
	
	private void NextScene()
	{
		if(LoadLevel.isDone)
        {
            LoadLevel.allowSceneActivation = true;
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
