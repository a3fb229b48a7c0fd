using System.Linq;
using UnityEngine;
using Xunit;

public class CameraAndLightTests : SceneTest
{
	static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

	static void AssertLooksAt(Transform camera, Vector3 target) =>
		AssertNear((target - camera.position).normalized, camera.forward);

	[Fact]
	public void LogoFadesBackgroundAndLogoAfterSevenSeconds()
	{
		LogoBehaviour logo = Add<LogoBehaviour>("splash");
		logo.background = Add<GUITexture>("background").gameObject;
		logo.Logo = Add<GUITexture>("logo").gameObject;
		Engine.Run(7f);
		Assert.Equal(0.5f, logo.background.guiTexture.color.a);
		Engine.Run(4.1f);
		Assert.Equal(0f, logo.background.guiTexture.color.a);
		Assert.InRange(logo.Logo.guiTexture.color.a, 0.05f, 0.15f);
		Engine.Run(1f);
		Assert.Equal(0f, logo.Logo.guiTexture.color.a);
	}

	[Fact]
	public void CameraShotsPlaceTheCameraByMovementTypeAndSwitchOnCollision()
	{
		Camera main = Add<Camera>("main");
		main.gameObject.tag = "MainCamera";
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(0, 0, 10);
		CameraShotInfo Shot(string name, CameraMovementType type)
		{
			CameraShotInfo info = Add<CameraShotInfo>(name);
			info.CameraMovement = type;
			info.CameraTarget = Add<Camera>(name + "Spot");
			info.CameraTarget.transform.position = new Vector3(5, 1, 0);
			iTweenPath path = Add<iTweenPath>(name + "Path");
			path.pathName = name;
			path.nodes.AddRange(new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10) });
			return info;
		}
		CameraShotBehavior shots = Add<CameraShotBehavior>("shots");
		shots.Target = target;
		shots.CameraShotInfo = Shot("first", CameraMovementType.StaticLookingAt);
		Engine.Frame();
		// A single frame is enough here, because Start runs in the first frame and finds the
		// camera tagged MainCamera.
		Assert.Same(main, shots.MainCamera);
		AssertNear(new Vector3(5, 1, 0), main.transform.position);
		AssertLooksAt(main.transform, target.transform.position);

		CameraShotInfo still = Shot("still", CameraMovementType.Static);
		still.StaticTarget = new Vector3(5, 1, -3);
		shots.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = still.gameObject });
		// The floor has no CameraShotInfo, so this collision must leave the "still" shot in place,
		// as the next check requires.
		shots.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("floor") });
		Engine.Frame();
		AssertLooksAt(main.transform, still.StaticTarget);

		shots.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Shot("auto", CameraMovementType.TravellingAuto).gameObject });
		// Run(25, 0.5) takes 50 frames, since it stops once time reaches start + 25 − 0.25. The
		// looser tolerances allow for positions sampled only every half second.
		Engine.Run(25f, 0.5f);
		AssertNear(new Vector3(10, 0, 0), main.transform.position, 0.3f);
		AssertLooksAt(main.transform, target.transform.position);
		Engine.Run(26.5f, 0.5f);
		AssertNear(new Vector3(0.4f, 0, 0), main.transform.position, 0.5f);

		CameraShotInfo travel = Shot("travel", CameraMovementType.Travelling);
		travel.TravellingTarget = new Vector3(0, 0, 3);
		travel.TravellingDistance = 4;
		shots.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = travel.gameObject });
		Engine.Frame();
		AssertNear(new Vector3(10, 0, 5), main.transform.position);
	}

	[Fact]
	public void FollowCameraTakesParentPoseAndLooksAtTarget()
	{
		FollowCameraBehaviour follow = Add<Camera>("camera").gameObject.AddComponent<FollowCameraBehaviour>();
		follow.transform.position = new Vector3(1, 2, 3);
		follow.Target = new GameObject("target");
		follow.Target.transform.position = new Vector3(0, 0, 20);
		Engine.Frame();
		AssertNear(new Vector3(1, 2, 3), follow.transform.position);
		// Before Parent is set, the camera keeps its own position. Once set, one frame moves it to
		// the parent and it must still face the target.
		follow.Parent = new GameObject("parent");
		follow.Parent.transform.position = new Vector3(0, 5, 0);
		Engine.Frame();
		AssertNear(new Vector3(0, 5, 0), follow.transform.position);
		AssertLooksAt(follow.transform, new Vector3(0, 0, 20));
	}

	[Fact]
	public void TiltCameraSwingsAroundTargetAfterFiveSecondsWhenEnabled()
	{
		CameraAccelerometerBehavior Tilt(bool on)
		{
			CameraAccelerometerBehavior tilt = Add<Camera>("camera").gameObject.AddComponent<CameraAccelerometerBehavior>();
			tilt.IsEnabled = on;
			tilt.target = new GameObject("target");
			// The target stays at the origin, so both cameras start 10 units away looking along
			// +z.
			tilt.transform.position = new Vector3(0, 0, -10);
			tilt.transform.LookAt(tilt.target.transform);
			return tilt;
		}
		CameraAccelerometerBehavior off = Tilt(false), on = Tilt(true);
		Input.acceleration = new Vector3(0, 1, 0);
		// 4.9 s is 245 frames, just short of the five seconds before the enabled camera may move.
		// The disabled one must have turned itself off by then.
		Engine.Run(4.9f);
		Assert.False(off.enabled);
		AssertNear(new Vector3(0, 0, -10), on.transform.position);
		Engine.Run(1f);
		// After the swing the enabled camera stays about 10 from the target, rises between 1 and 5
		// in y and still faces the origin.
		Assert.InRange(on.transform.position.magnitude, 9.5f, 10f);
		Assert.InRange(on.transform.position.y, 1f, 5f);
		AssertLooksAt(on.transform, Vector3.zero);
		AssertNear(new Vector3(0, 0, -10), off.transform.position);
	}

	[Fact]
	public void ChimeBlendsLightWithinItsRangesToNewTargets()
	{
		ChimeBehaviour chime = Add<Light>("light").gameObject.AddComponent<ChimeBehaviour>();
		chime.MinColor = new Color(0.2f, 0.1f, 0, 1);
		chime.MaxColor = new Color(0.8f, 0.5f, 0.4f, 1);
		// Tracking the extremes over 300 frames (6 s) makes the test require the intensity to
		// actually change by more than 0.5, not just stay in range.
		float lowest = float.MaxValue, highest = 0;
		for (int frame = 0; frame < 300; frame++)
		{
			Engine.Frame();
			Light light = chime.light;
			Assert.InRange(light.color.r, 0.2f, 0.8f);
			// The blue limits 0 and 0.4 come from MinColor.b and MaxColor.b.
			Assert.InRange(light.color.b, 0f, 0.4f);
			Assert.InRange(light.intensity, chime.MinIntensity, chime.MaxIntensity);
			lowest = Mathf.Min(lowest, light.intensity);
			highest = System.Math.Max(highest, light.intensity);
		}
		Assert.True(highest - lowest > 0.5f);
	}

	[Fact]
	public void DeadPrincessTurnsThenKeepsSwaying()
	{
		DeadPrincessBehaviour princess = Add<DeadPrincessBehaviour>("princess");
		Engine.Run(3.1f);
		Assert.InRange(princess.transform.eulerAngles.y, 140f, 161f);
		// DeltaAngle lets pitch wrap around zero, so 359 maps to -1 and passes the ±2 check.
		Assert.InRange(Mathf.DeltaAngle(0, princess.transform.eulerAngles.x), -2.01f, 2.01f);
		Vector3 before = princess.transform.eulerAngles;
		for (int frame = 0; frame < 1500; frame++)
		{
			Engine.Frame();
			// -210 is the same heading as 150, so yaw must stay within 10 degrees of 150. For
			// example, y = 155 gives ((155 + 210) % 360 + 360) % 360 = 5.
			Assert.InRange(Mathf.DeltaAngle(-210, princess.transform.eulerAngles.y), -10.01f, 10.01f);
			Assert.InRange(Mathf.DeltaAngle(0, princess.transform.eulerAngles.x), -2.01f, 2.01f);
		}
		Assert.NotEqual(before, princess.transform.eulerAngles);
		// An iTween component still attached after 1500 more frames (30 s) shows the swaying keeps
		// going.
		Assert.NotNull(princess.GetComponent<iTween>());
	}
}
