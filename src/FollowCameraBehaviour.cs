using UnityEngine;

public class FollowCameraBehaviour : MonoBehaviour {

	public GameObject Parent;
	public GameObject Target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the parent's pose every frame, then turns to face Target; Target must be set
		// whenever Parent is.
		if(Parent != null)
		{
			camera.transform.position = Parent.transform.position;
			camera.transform.rotation = Parent.transform.rotation;
			camera.transform.LookAt(Target.transform);
		}
	}
}
