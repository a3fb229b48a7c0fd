/*
 * Shows two one-time achievements timed from when this component starts: one at 150 s and one at
 * 330 s. Start turns the durations into absolute times, and Update polls the clock, setting each
 * flag before showing so each achievement fires once.
 */
using UnityEngine;

public class Day1AchievementsBehavior : MonoBehaviour {

	// Use this for initialization
    private bool DayCompleteRaised;
    private bool MusicCompleteRaised;

    private float DayCompleteTime = 150;
    private float MusicCompleteTime = 330f;

	void Start () {
        // Turned from durations into deadlines, so they count from this component's Start, not
        // from game launch.
        DayCompleteTime += Time.time;
        MusicCompleteTime += Time.time;
	}
	
	// Update is called once per frame
	void Update () {

        if (!DayCompleteRaised)
        {
            if (Time.time > DayCompleteTime)
            {
                DayCompleteRaised = true;
                AchievementUnlocked.ShowAchievement("Dia1", "Day 1 - Listened");

            }
        }

        if (!MusicCompleteRaised)
        {
            if (Time.time > MusicCompleteTime)
            {
                MusicCompleteRaised = true;
                AchievementUnlocked.ShowAchievement("Dia1Music", "Day 1 - I love Music");
            }
                
        }
	}
}
