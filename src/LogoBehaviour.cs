using UnityEngine;

public class LogoBehaviour : MonoBehaviour {

    public GameObject background;
    public GameObject Logo;

	// Use this for initialization
	void Start () {
        // Both fades start after 7 s; the logo takes 5 s and the background 4 s, so the background
        // is gone 1 s before the logo.
        iTween.FadeTo(background, iTween.Hash("amount", 0, "time",4, "delay",7));
        iTween.FadeTo(Logo, iTween.Hash("amount", 0, "time", 5, "delay", 7));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
