using UnityEngine;

public class DeadPrincessBehaviour : MonoBehaviour {

    public float XAngle = 2;
    public float YAngle = 10;

    public float MinTime = 7;
    public float MaxTime = 10;

	// Use this for initialization
	void Start () {
        // Int Random.Range excludes the max, so y is -220 to -201, x is -2 to 1 and time is 3 s;
        // later swings use the float fields.
        iTween.RotateTo(gameObject, iTween.Hash("y", (Random.Range(-10,10) - 210) , "x", Random.Range(-2,2), "time", Random.Range(3, 4), "oncomplete", "RotationEnd", "oncompletetarget", gameObject, "easetype", "easeInOutBack"));

	}

    /// <summary>
    /// Reschedules itself on completion, so the sway loops for as long as the object exists.
    /// </summary>
    private void RotationEnd()
    {
        iTween.RotateTo(gameObject, iTween.Hash("delay", 0, "y", Random.Range(-YAngle, YAngle) - 210, "x", Random.Range(-XAngle, XAngle), "time", Random.Range(MinTime, MaxTime), "oncomplete", "RotationEnd", "oncompletetarget", gameObject, "easetype", "easeInOutSine"));
    }
}
