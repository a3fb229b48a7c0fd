/// <summary>
/// How CameraShotBehavior moves the camera for a shot.
/// </summary>
public enum CameraMovementType
{
	StaticLookingAt,
	Static,
	TravellingAuto,
	Travelling
}
