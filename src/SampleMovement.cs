using UnityEngine;

public class SampleMovement : MonoBehaviour {

	public GUIText text;

	void Awake()
	{
		// Sets the scale factor in Awake so it is in place before other scripts read it in Start.
		ResolutionBevahivour.SetResolution(1f);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
