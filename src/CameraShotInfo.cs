/*
 * Holds one camera shot's settings, which CameraShotBehavior reads when its object collides with
 * this one.
 */
using UnityEngine;

public class CameraShotInfo : MonoBehaviour
{
	public Vector3 CameraPosition;
	
	public CameraMovementType CameraMovement;
	
	public float ArrowControllerAngleDelay;
	
	public bool ArrowControllerInverse;
	
	public Camera CameraTarget;
	
	public Vector3 TravellingTarget = Vector3.zero;
	
	public Vector3 StaticTarget = Vector3.zero;
	
	public Vector3 StaticCameraPosition = Vector3.zero;
	
	/// <summary>
	/// Divides the distance to TravellingTarget in Travelling mode, so it sets the span covering
	/// the whole path.
	/// </summary>
	public float TravellingDistance = 1f;
	
	// Use this for initialization
	void Start ()
	{
		
	}
}
