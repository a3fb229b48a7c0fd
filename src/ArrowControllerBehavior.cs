/*
 * Turns WASD, O, P and mouse-button input into a virtual-pad state for other scripts: a direction
 * in Coords, a Power of 1 (0 when opposite keys cancel), an Angle offset by the camera yaw
 * captured at press time, and a rate-limited SmoothAngle that follows it. Each frame Update calls
 * Control. Control routes to MoveStick while a key is held and to ReleaseStick otherwise. Both
 * compare against LastState, so StickPressed and StickReleased fire once per transition. Awake
 * publishes the instance through the static CurrentController so listeners can subscribe, and
 * PauseBehaviour.IsPaused gates both input and angle updates.
 */
using UnityEngine;
using System;

public class ArrowControllerBehavior : MonoBehaviour {
	
	public GUITexture Background;
	public GUITexture Stick;
	public GUITexture ButtonA;
	public GUITexture ButtonB;
	public static ArrowControllerBehavior CurrentController;
	public Vector2 Coords;
	public float SmoothAngle;
	public float AngleSmoothness = 5f; // Giro suave de arrow
	public float Angle;
	public float DeltaAngle;
	public bool InverseAxis;
	public float AngleDelay;
	public float TotalAngle;
	public float Power;
	public Camera MainCamera;
	public float DelayAngle;
	public float RelativeAngle; // en radianes
	private Rect stickPosition;
	private Touch MoveFinger;
	private Vector3 MoveFingerPosition;
	private Vector2 MoveFingerPosition2D;
	private int MoveFingerId;
	private Vector2 stickPointPosition;
	private StickStates stickState;
	private StickStates LastState;
	private Vector2 ReleaseStickPosition;
	private Vector2 AnimationPosition;
	private Vector2 BoundsPosition;
	private Vector2 CenterPosition;
	private Vector2 lastCoords;
	private float MainScale = 1f;
	public bool IsEnabled;
	private float startTime;
	private bool touchingButtonB;
	private bool touchingButtonA;
	private int lastTouchButtonAId;
	private int lastTouchButtonBId;
	private float lastAngle;
	private float SmoothDeltaAngle;
	private Vector2 cameraForward;
	public GameObject cube;
	
	public event EventHandler PadButtonAPressed;
	public event EventHandler StickPressed;
	public event EventHandler StickReleased;
	public event EventHandler PadButtonBPressed;
	
	void Awake()
	{
		// The static handle is overwritten by whichever instance wakes last.
		CurrentController = this;
	}
	
	// Use this for initialization
	void Start () {
		stickPointPosition = new Vector2();
		AnimationPosition = new Vector2();
		BoundsPosition = new Vector2();
		MoveFingerPosition = new Vector3();
		MoveFingerPosition2D = new Vector2();
		
		stickState = StickStates.Released;
		
		Background.transform.position = Vector3.zero;

		Rect newRect = new Rect(Background.pixelInset);
		
		newRect.x = 0 * ResolutionBevahivour.MainScale;
		newRect.y = 0 * ResolutionBevahivour.MainScale;
		
		newRect.width *= ResolutionBevahivour.MainScale;
		newRect.height *= ResolutionBevahivour.MainScale;
		Background.pixelInset = newRect;
		
		stickPosition = new Rect();
		stickPosition.width = Stick.pixelInset.width * ResolutionBevahivour.MainScale;
		stickPosition.height = Stick.pixelInset.height * ResolutionBevahivour.MainScale;
		
		// Centres the stick on the already scaled background: a 200-pixel background and a
		// 50-pixel stick at scale 1 give x = 100 - 25 = 75.
		stickPosition.x = Background.pixelInset.width / 2.0f  - Stick.pixelInset.width * ResolutionBevahivour.MainScale / 2.0f;
		stickPosition.y = Background.pixelInset.height / 2.0f  - Stick.pixelInset.height * ResolutionBevahivour.MainScale / 2.0f;
		
		CenterPosition = new Vector2(Background.pixelInset.width / 2.0f, Background.pixelInset.height / 2.0f);
		
		// This is the rest position the release animation returns the stick to.
		ReleaseStickPosition.x = stickPosition.x;
		ReleaseStickPosition.y = stickPosition.y;
		
		Stick.transform.position = Vector3.zero;
		Stick.pixelInset = stickPosition;
		
		IsEnabled = true;
		
		// All pad graphics start hidden, and Update hides them again whenever the game is paused.
		guiTexture.enabled = false;
		Stick.enabled = false;
		ButtonA.enabled = false;
		ButtonB.enabled = false;
	}
	
	void Control()
	{
		if(!PauseBehaviour.IsPaused && IsEnabled)
		{
			// Saved before the state changes so MoveStick and ReleaseStick can detect a press or
			// release edge.
			LastState = stickState;
			
			if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.W))
			{
				stickState = StickStates.Pressed;
				Vector2 Direction = new Vector2();
				// Opposite keys cancel. A alone gives (1,0), and A with S gives (0.707,0.707)
				// after normalising. A with D yields a zero vector, which stays zero.
				if(Input.GetKey(KeyCode.A))
					Direction += Vector2.right;
				
				if(Input.GetKey(KeyCode.S))
					Direction += Vector2.up;
				
				if(Input.GetKey(KeyCode.D))
					Direction -= Vector2.right;
				
				if(Input.GetKey(KeyCode.W))
					Direction -= Vector2.up;
				
				Direction.Normalize();
				
				MoveFingerPosition2D.x = Direction.x;
				MoveFingerPosition2D.y = Direction.y;
				
				MoveStick(MoveFingerPosition2D);
			}
			else
			{
				stickState = StickStates.Released;
				MoveFingerPosition2D = Vector2.zero;
				Coords = MoveFingerPosition2D;
				ReleaseStick();
			}
			
			if(!touchingButtonA)
			{
				lastTouchButtonAId = -1;
			}
			
			if(!touchingButtonB)
			{
				lastTouchButtonBId = -1;
			}
			
			// These fire on the frame the key goes down or the mouse button is released, not while
			// held.
			if(Input.GetKeyDown(KeyCode.O) || Input.GetMouseButtonUp(0))
			{
				if(PadButtonAPressed != null)
					PadButtonAPressed(this, EventArgs.Empty);
			}
			if(Input.GetKeyDown(KeyCode.P) || Input.GetMouseButtonUp(1))
			{
				if(PadButtonBPressed != null)
					PadButtonBPressed(this, EventArgs.Empty);
			}
			
		}
	}
	
	void UpdateRelativeAngle()
	{
		cameraForward = new Vector2(MainCamera.transform.forward.x, MainCamera.transform.forward.z);
		// The yaw in degrees is reversed, offset by DelayAngle and converted: yaw 90 and
		// DelayAngle 0 give 270 degrees, about 4.71 radians.
		RelativeAngle = (360 - (MainCamera.transform.localEulerAngles.y - DelayAngle)) * Mathf.Deg2Rad;
	}
	
	// Update is called once per frame
	void Update () {
		
		Control();
		if(!PauseBehaviour.IsPaused)
		{
			lastAngle = Angle;
			// The Coords direction is measured counter-clockwise from the x axis, plus the camera
			// offset captured when the press began.
			Angle = GetAngleBetweenVectors(Coords, Vector2.right) + RelativeAngle;
			Angle += AngleDelay;
			if(InverseAxis)
			{
				Angle *= -1;
			}
			DeltaAngle = getMinAngleBetween(lastAngle, Angle);
			
			// Moves SmoothAngle toward -Angle by the shortest way, scaled by frame time and capped
			// at 0.07 rad per frame. From 0 toward 1 rad at dt 0.02, the step is -0.02, so
			// SmoothAngle becomes 0.02.
			float deltaAngle = getMinAngleBetween(SmoothAngle, -Angle);
			deltaAngle *= Time.deltaTime;
			if(Mathf.Abs(deltaAngle) > 0.07)
			{
				deltaAngle = Mathf.Sign(deltaAngle) *  0.07f;
			}
			
			SmoothDeltaAngle = deltaAngle;
			// SmoothAngle freezes while no key is held.
			if(Power != 0)
			{
				SmoothAngle -= deltaAngle;
			}
		}
		else
		{
			guiTexture.enabled = false;
			Stick.enabled = false;
			ButtonA.enabled = false;
			ButtonB.enabled = false;
		}
	}
	
	float getMinAngleBetween(float from, float to)
	{
		// Wraps the difference into [-180,180] degrees and returns radians, so from 350 degrees to
		// 10 degrees gives -20 degrees, not 340.
		float difference = from * Mathf.Rad2Deg - to * Mathf.Rad2Deg;
		difference = Mathf.DeltaAngle(0, difference);
		return Mathf.Deg2Rad * difference;
	}
	
	private void ReleaseStick()
	{
		Power = 0;
		
		// Only on the first released frame after a press: raise StickReleased and restart the
		// return animation clock.
		if(LastState == StickStates.Pressed)
		{
			if(StickReleased != null)
				StickReleased(this, EventArgs.Empty);
			
			startTime = Time.time;
		}
		if(Time.time - startTime < 0)
		{
			stickState = StickStates.NotMoving;
		}
		
		// t = sqrt(elapsed * 4) reaches 1 after 0.25 s. At 0.0625 s it is 0.5, so the stick is
		// halfway back. Lerp clamps larger values.
		AnimationPosition = Vector2.Lerp(stickPointPosition, ReleaseStickPosition, Mathf.Pow((Time.time - startTime) * 4, 0.5f));
		
		stickPosition.x = AnimationPosition.x;
		stickPosition.y = AnimationPosition.y;
		Stick.pixelInset = stickPosition;
	}
	
	void MoveStick(Vector2 coords)
	{
		// On the press edge, raise StickPressed and sample the camera yaw once, so Angle stays
		// relative to the view at the start of the press.
		if(LastState == StickStates.Released)
		{
			if(StickPressed != null)
				StickPressed(this, EventArgs.Empty);
			
			UpdateRelativeAngle();
		}
		
		Coords = coords;
		// Scaling by 100 and then by -100 leaves a negated unit vector: A gives Coords (-1,0) and
		// Power 1.
		Coords = Coords.normalized * 100;
		lastCoords = Coords;
		
		Coords = Coords/(-100);
		
		Power = Coords.magnitude;
		
		Stick.pixelInset = stickPosition;
		
		// Remembers where the stick is drawn so a later release animates from here.
		stickPointPosition.x = stickPosition.x;
		stickPointPosition.y = stickPosition.y;
	}
	
	float GetAngleBetweenVectors(Vector2 fromVector, Vector2 toVector)
	{
		float angle = Vector2.Angle(fromVector, toVector);
		
		// Vector2.Angle is unsigned, 0 to 180. A positive cross z means the clockwise side, so the
		// angle is mirrored into 180 to 360. For example, (0,-1) against the x axis gives 270
		// degrees.
		if (Vector3.Cross(fromVector, toVector).z > 0)
		{
			angle = 360 - angle;
		}
		angle = angle * Mathf.Deg2Rad;
		return angle;
	}
}
