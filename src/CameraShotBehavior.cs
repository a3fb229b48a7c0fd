/*
 * Moves and aims the main camera according to the current camera shot. The shot is chosen from the
 * Inspector at start, then replaced whenever this object collides with an object carrying
 * CameraShotInfo. Its iTween path is found under that object's name. Update then places the camera
 * for the shot's movement type: at a fixed camera, along a looping path, or along a path in step
 * with this object's distance from a point.
 */
using UnityEngine;

public class CameraShotBehavior : MonoBehaviour
{
	public Camera MainCamera;
	public GameObject Target;
	
	/// <summary>
	/// Static, so every instance of this behaviour shares one current shot; a collision on any of
	/// them changes the camera for all.
	/// </summary>
	public static CameraShotInfo info;
	
	public CameraShotInfo CameraShotInfo;
	
	private Vector3 smoothCameraPosition;
	
	private float LastAngleDelay;
	
	private float TravelingPercent;
	
	private Vector3[] CurrentPath;
	
	void Start()
	{

		if(MainCamera == null)
			MainCamera = Camera.mainCamera;

		if(CameraShotInfo != null)
		{
			info = CameraShotInfo;
			// Paths are looked up by the shot object's name, so the path must be named after it.
			CurrentPath = iTweenPath.GetPath(info.gameObject.name);
		}
		
		
	}
	
	void OnCollisionEnter(Collision other)
	{
		
		// Colliding with something that has no CameraShotInfo, such as a floor, keeps the current shot.
		CameraShotInfo shot = other.gameObject.GetComponent<CameraShotInfo>();
		if(shot == null)
			return;
		info = shot;
		CurrentPath = iTweenPath.GetPath(info.gameObject.name);
		
	}

	void Update()
	{
		if(info != null)
		{
			switch(info.CameraMovement)
			{
				case CameraMovementType.StaticLookingAt :
					MainCamera.transform.position = info.CameraTarget.transform.position;
					MainCamera.transform.LookAt(Target.transform);
				break;
				
				case CameraMovementType.Static :
					MainCamera.transform.position = info.CameraTarget.transform.position;
					MainCamera.transform.LookAt(info.StaticTarget);
				break;
				
				case CameraMovementType.TravellingAuto :
					if(iTweenPath.GetPath(info.gameObject.name) != null)
					{
						if(TravelingPercent > 1f)
							TravelingPercent = 0f;
						
						// 0.02 per second takes fifty seconds for one pass; after passing 1 the
						// percent restarts at 0 and the camera jumps back to the path start.
						TravelingPercent += 0.02f * Time.deltaTime;
						
						MainCamera.transform.position = iTween.PointOnPath(CurrentPath, TravelingPercent);
					}
					MainCamera.transform.LookAt(Target.transform);
				break;
				
				case CameraMovementType.Travelling :
					if(iTweenPath.GetPath(info.gameObject.name) != null)
					{
						float distanceFromTarget = Vector3.Distance(this.gameObject.transform.position, info.TravellingTarget);
							
						// Distance over TravellingDistance gives the path fraction: 2 units from
						// the target with a distance of 4 puts the camera halfway along.
						MainCamera.transform.position = iTween.PointOnPath(CurrentPath, distanceFromTarget/info.TravellingDistance);
					}
					MainCamera.transform.LookAt(Target.transform);
				break;
			}
		}
	}
}
