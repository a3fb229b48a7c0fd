using UnityEngine;

/// <summary>
/// Swings the camera around the target by device tilt after a five-second delay.
/// </summary>
public class CameraAccelerometerBehavior : MonoBehaviour {
	
	//User inputs
	public Camera mainCamera;
	public GameObject target;
	
	public bool IsEnabled;
	
	private Vector3 lastAcceleration;
	
	private Vector3 smoothAcceleration;
	
	//Private variables
	private Vector3 Up;
	private Vector3 RotAxis;
	private Quaternion Rotation;
	
	private Vector3 Position;
	private Vector3 SmoothPosition;
	
	private float startTime;
	
	// Use this for initialization
	void Start() 
	{
		// Disabled unless IsEnabled is set, so Update never runs.
		enabled = IsEnabled;
		startTime = Time.time + 5f;
		// The swing starts from where the camera stands around the target.
		SmoothPosition = camera.transform.position - target.transform.position;
	}
	
	void Update()
	{
		if(Time.time > startTime)
		{
			RotAxis = Vector3.Cross(Vector3.up, camera.transform.forward);
			// Tilt maps to at most about 15 degrees, since acceleration.y is near the range minus
			// 1 to 1.
			Position = Quaternion.AngleAxis(15f * (Input.acceleration.y), RotAxis) * (camera.transform.position - target.transform.position);
			// Moves one fiftieth of the way to the goal each frame, so the smoothing depends on
			// frame rate.
			SmoothPosition = SmoothPosition -  (SmoothPosition - Position)/ 50f;
			camera.transform.position = SmoothPosition + target.transform.position;
			camera.transform.LookAt(target.transform);
		}
		// Rotate the camera around an axis that is at right angels to its view
	}
	
	private void setMainCamera(string cameraName)
	{
		foreach(Camera currCam in FindObjectsOfType(typeof(Camera)))
		{
			if (currCam.name == cameraName)
			{
				currCam.depth = -1f;
			}
			else
			{
				currCam.depth = -2f;
			}
		}
	}
}
