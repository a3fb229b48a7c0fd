/*
 * Tests the input and character scripts. The pad turns W/A/S/D and mouse input into a direction,
 * power, smoothed angle and stick events, and O and P into its A and B button events. The action
 * button is pinned to the screen edge. The princess, prince and chicks react to the pad, and the
 * crow and achievement banner show unlocks. Pad() comes from SceneTest and is created before any
 * character, since they read its state each frame. Time is advanced with Engine.Frame and
 * Engine.Run, optionally with an explicit step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	[Fact]
	public void PadGivesDirectionPowerAndButtonsUnlessPaused()
	{
		ArrowControllerBehavior pad = Pad();
		int a = 0, b = 0, pressed = 0, released = 0;
		pad.StickPressed += (s, e) => pressed++;
		pad.StickReleased += (s, e) => released++;
		pad.PadButtonAPressed += (s, e) => a++;
		pad.PadButtonBPressed += (s, e) => b++;
		// Each key alone gives a unit vector along its axis and full power.
		foreach (var (key, x, y) in new[] { (KeyCode.W, 0, 1), (KeyCode.S, 0, -1), (KeyCode.A, -1, 0), (KeyCode.D, 1, 0) })
		{
			Input.SetKey(key, true);
			Engine.Frame();
			Input.SetKey(key, false);
			Assert.Equal(new Vector2(x, y), pad.Coords);
			Assert.Equal(1f, pad.Power);
		}
		// Holding W and D gives the normalised diagonal (0.7071, 0.7071), yet in one one-second
		// frame the smoothed angle moves only 0.07 rad toward it.
		Input.SetKey(KeyCode.W, true);
		Input.SetKey(KeyCode.D, true);
		float smooth = pad.SmoothAngle;
		Engine.Frame(1f);
		Assert.Equal(0.7071f, pad.Coords.x, 3);
		Assert.Equal(0.7071f, pad.Coords.y, 3);
		Assert.Equal(0.07f, System.Math.Abs(pad.SmoothAngle - smooth), 5);
		smooth = pad.SmoothAngle;
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.D, false);
		// With no keys held, power drops to zero and the smoothed angle holds its last value.
		Engine.Frame(1f);
		Assert.Equal(0f, pad.Power);
		Assert.Equal(smooth, pad.SmoothAngle);
		// Each key is held 30 s in 1 s steps so the smoothed angle settles; going round W, A, S, D
		// then turns it 90° per step. The first step is skipped because it starts from the held
		// diagonal angle.
		KeyCode[] round = { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D };
		for (int i = 0; i < 13; i++)
		{
			smooth = pad.SmoothAngle;
			Input.SetKey(round[i % 4], true);
			Engine.Run(30f, 1f);
			Input.SetKey(round[i % 4], false);
			if (i > 0)
				Assert.Equal(90f, Mathf.Abs(pad.SmoothAngle - smooth) * Mathf.Rad2Deg, 1);
		}

		// Presses of O and P plus one frame with both mouse buttons down and one with them up
		// bring all four counters to two.
		Press(KeyCode.O);
		Press(KeyCode.P);
		Input.SetMouseButton(0, true);
		Input.SetMouseButton(1, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Input.SetMouseButton(1, false);
		Engine.Frame();
		Assert.Equal((2, 2, 2, 2), (a, b, pressed, released));

		pad.ButtonA.enabled = pad.guiTexture.enabled = true;
		// While paused, the pad fires no button event, reports no power and hides its own and
		// button A's textures.
		PauseBehaviour.IsPaused = true;
		Press(KeyCode.O);
		Press(KeyCode.W);
		Assert.Equal(2, a);
		Assert.Equal(0f, pad.Power);
		Assert.False(pad.ButtonA.enabled || pad.guiTexture.enabled);
	}

	[Fact]
	public void ActionButtonPinsToTheRightEdge()
	{
		ActionButtonBehavior button = Add<ActionButtonBehavior>("action");
		button.ButtonTexture = Add<GUITexture>("texture");
		button.ButtonTexture.pixelInset = new Rect(0, 10, 100, 50);
		button.MarginRight = 20;
		Engine.Frame();
		// The button is pinned right: 1280 − 20 margin − 100 width = 1160, with y and size
		// unchanged.
		Assert.Equal(new Rect(1160, 10, 100, 50), button.ButtonTexture.pixelInset);
	}

	[Fact]
	public void PrincessWalksCriesSighsAndPosesFromThePad()
	{
		ArrowControllerBehavior pad = Pad();
		PrincessControllerBehavior princess = Add<Animator>("princess").gameObject.AddComponent<PrincessControllerBehavior>();
		princess.gameObject.AddComponent<AudioSource>();
		// The script is expected to keep this named child at the princess's position; the
		// assertion checks it stays at (3, 0, 4).
		GameObject pivot = new GameObject("CameraColliderPivot");
		pivot.transform.parent = princess.transform;
		princess.Cry1 = Add<AudioSource>("cry");
		princess.SighAudio = Add<AudioSource>("sigh");
		princess.transform.position = new Vector3(3, 0, 4);
		Animator animator = princess.GetComponent<Animator>();
		// Parameters depend on the current state of animator layer 1, so each step plays the state
		// it needs first.
		animator.Play("WalkArms.Walk", 1);
		Input.SetKey(KeyCode.W, true);
		Engine.Frame();
		Assert.Equal(1f, animator.GetFloat("Speed"));
		Assert.True(princess.audio.isPlaying);
		Assert.Equal(new Vector3(3, 0, 4), pivot.transform.position);
		Engine.Run(1f);
		// After a second walking, the princess's yaw follows the pad's smoothed angle within 2°.
		// DeltaAngle maps both values into −180..180 before comparing.
		Assert.Equal(Mathf.DeltaAngle(0, pad.SmoothAngle * Mathf.Rad2Deg), Mathf.DeltaAngle(0, princess.transform.eulerAngles.y), 2);
		Input.SetKey(KeyCode.W, false);
		Engine.Frame();
		Assert.False(princess.audio.isPlaying);

		// O sets WalkArms to 0, and P in the Cry state starts Cry1.
		Press(KeyCode.O);
		Assert.Equal(0, animator.GetInteger("WalkArms"));
		animator.Play("WalkArms.Cry", 1);
		Press(KeyCode.P);
		Assert.True(princess.Cry1.isPlaying);
		animator.Play("WalkArms.Walk", 1);
		// After walking a second, WalkArms is −1, the cry has stopped and its volume is back to 1;
		// P while walking then gives −2.
		Engine.Run(1f);
		Assert.Equal(-1, animator.GetInteger("WalkArms"));
		Assert.False(princess.Cry1.isPlaying);
		Assert.Equal(1f, princess.Cry1.volume);
		Press(KeyCode.P);
		Assert.Equal(-2, animator.GetInteger("WalkArms"));

		// Four idle seconds set one of the poses 1 to 9.
		Engine.Run(4f);
		Assert.InRange(animator.GetInteger("WalkArms"), 1, 9);
	}

	[Fact]
	public void Princess2DMovesForwardAndTurnsByTheCubeOfX()
	{
		Pad();
		Princess2DMovement princess = Add<Animator>("princess").gameObject.AddComponent<Princess2DMovement>();
		princess.gameObject.AddComponent<AudioSource>();
		Input.SetKey(KeyCode.W, true);
		Engine.Frame();
		Assert.Equal(1f, princess.GetComponent<Animator>().GetFloat("Speed"));
		Assert.True(princess.audio.isPlaying);
		Assert.Equal(0f, princess.transform.eulerAngles.y, 3);
		Input.SetKey(KeyCode.D, true);
		Engine.Frame();
		// Turn uses the cube of x: 0.7071³ ≈ 0.3536 rad ≈ 20.26°, × 0.02 × 5 × 0.7071 ≈ 1.43°
		// after one frame.
		Assert.Equal(0.3536f * Mathf.Rad2Deg * 0.02f * 5 * 0.7071f, princess.transform.eulerAngles.y, 2);
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.D, false);
		Input.SetKey(KeyCode.S, true);
		Engine.Frame();
		// Backward input gives speed −1 and stops the footstep audio.
		Assert.Equal(-1f, princess.GetComponent<Animator>().GetFloat("Speed"));
		Assert.False(princess.audio.isPlaying);
	}

	[Fact]
	public void PrinceWalksFacesJumpsNearGroundAndAttacks()
	{
		ArrowControllerBehavior pad = Pad();
		PrinceController prince = Add<Animator>("prince").gameObject.AddComponent<PrinceController>();
		prince.gameObject.AddComponent<AudioSource>();
		prince.gameObject.AddComponent<Rigidbody>().useGravity = false;
		prince.Sticks = pad;
		prince.TargetCube = new GameObject("cube");
		BoxCollider ground = Add<BoxCollider>("ground");
		ground.transform.position = new Vector3(0, -5, 0);
		ground.size = new Vector3(1000, 1, 1);
		Engine.Frame();
		Input.SetKey(KeyCode.D, true);
		Engine.Run(1f);
		// One second at 70 units/s, scaled by 0.98, puts the prince at about 68.6 on x, facing +x.
		Assert.Equal(70f * 0.98f, prince.transform.position.x, 1);
		Assert.Equal(1f, prince.transform.forward.x, 3);
		Assert.True(prince.audio.isPlaying);
		Vector3 cube = prince.TargetCube.transform.position;
		// The target cube is placed ahead of and above the prince.
		Assert.InRange(cube.x, 1f, 60f);
		Assert.InRange(cube.y, 0.5f, 5f / 3 + 0.1f);
		Input.SetKey(KeyCode.D, false);
		Input.SetKey(KeyCode.A, true);
		Engine.Run(0.04f);
		Assert.Equal(-1f, prince.transform.forward.x, 3);
		Input.SetKey(KeyCode.A, false);
		Engine.Frame();
		Assert.False(prince.audio.isPlaying);

		// With ground 5 units below, O is ignored; with ground at −0.6 it sets an upward velocity
		// of 430 × 0.02 = 8.6.
		Press(KeyCode.O);
		Assert.Equal(0f, prince.rigidbody.velocity.y);
		ground.transform.position = new Vector3(0, -0.6f, 0);
		Engine.Frame();
		Press(KeyCode.O);
		Assert.Equal(430f * 0.02f, prince.rigidbody.velocity.y, 3);

		Animator animator = prince.GetComponent<Animator>();
		// Attack is only set when P is pressed in the Base Layer.Walk state.
		Press(KeyCode.P);
		Assert.False(animator.GetBool("Attack"));
		animator.Play("Base Layer.Walk", 0);
		Press(KeyCode.P);
		Assert.True(animator.GetBool("Attack"));
	}

	[Fact]
	public void ChicksWanderNearTargetAndTheMovingFootKicksThem()
	{
		Pad();
		CucasBehavior cucas = Add<AudioSource>("cucas").gameObject.AddComponent<CucasBehavior>();
		cucas.Target = new GameObject("target");
		cucas.PrincessFootTarget = new GameObject("foot");
		cucas.PrincessFootTarget.transform.position = new Vector3(50, 0, 0);
		cucas.Puff = new GameObject("Puff").transform;
		GameObject chick = new GameObject("chick"), other = new GameObject("other");
		chick.transform.parent = other.transform.parent = cucas.transform;
		other.transform.position = new Vector3(20, 0, 0);
		// After 40 s both chicks, one starting 20 units away, wander within 3.1 of the target at
		// the origin.
		Engine.Run(40f);
		Assert.InRange(chick.transform.position.magnitude, 0f, 3.1f);
		Assert.InRange(other.transform.position.magnitude, 0f, 3.1f);
		Vector3 at = chick.transform.position;
		// A foot resting on a chick removes nothing; only with the pad held forward does the foot
		// kick it.
		cucas.PrincessFootTarget.transform.position = at;
		Engine.Frame();
		Assert.Equal(2, cucas.transform.childCount);
		cucas.PrincessFootTarget.transform.position = chick.transform.position;
		Input.SetKey(KeyCode.W, true);
		Engine.Frame();
		// The kick removes the chick, plays the squawk and spawns a Puff clone within 0.2 of the
		// foot.
		Assert.Equal(1, cucas.transform.childCount);
		Assert.True(cucas.audio.isPlaying);
		Assert.True((GameObject.Find("Puff(Clone)").transform.position - cucas.PrincessFootTarget.transform.position).magnitude < 0.2f);
	}

	/// <summary>
	/// The script looks up the "Ribbon" and "Text" children by name.
	/// </summary>
	static AchievementUnlocked Banner()
	{
		AchievementUnlocked banner = Add<AchievementUnlocked>("banner");
		Add<GUITexture>("Ribbon", banner.gameObject);
		Add<GUIText>("Text", banner.gameObject);
		Engine.Frame();
		return banner;
	}

	[Fact]
	public void CrowFliesOffWhenTargetComesNearThenGivesAchievement()
	{
		Banner();
		CrowBahevior crow = Add<Animator>("crow").gameObject.AddComponent<CrowBahevior>();
		crow.gameObject.AddComponent<AudioSource>();
		crow.Target = new GameObject("target");
		crow.Target.transform.position = new Vector3(5, 0, 0);
		// A target 5 units away leaves the crow sitting; at 1 unit it flies and plays its sound.
		Engine.Frame();
		Assert.False(crow.GetComponent<Animator>().GetBool("GoFly"));
		crow.Target.transform.position = new Vector3(1, 0, 0);
		Engine.Frame();
		Assert.True(crow.GetComponent<Animator>().GetBool("GoFly"));
		Assert.True(crow.audio.isPlaying);
		// The crow is destroyed between 4.9 and 5.1 s later, saving Crow1 and showing the banner.
		Engine.Run(4.9f);
		Assert.NotNull(GameObject.Find("crow"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("crow"));
		Assert.True(PlayerPrefs.HasKey("Crow1"));
		Assert.True(GameObject.Find("Ribbon").guiTexture.enabled);
	}

	[Fact]
	public void BannerTypesWithLineBreaksSlidesOutAndShowsEachIdOnce()
	{
		AchievementUnlocked banner = Banner();
		GUITexture ribbon = banner.transform.Find("Ribbon").guiTexture;
		GUIText text = banner.transform.Find("Text").guiText;
		Assert.False(ribbon.enabled || text.enabled);
		string message = "The princess waited by the window for a very long time today";
		AchievementUnlocked.ShowAchievement("Window", message);
		Assert.True(ribbon.enabled && text.enabled);
		// Typing starts after a second and is done by 2.3 s; the long message gets a line break
		// inserted before "long".
		Engine.Run(1f);
		Assert.Equal("", text.text);
		Engine.Run(1.3f);
		Assert.Equal(message.Replace("very long", "very\nlong"), text.text);
		// The banner first slides along z, then along y, and is hidden by about 7.4 s.
		Engine.Run(2.9f);
		Assert.Equal(new Vector3(0, 0, -0.4f), banner.transform.position);
		Engine.Run(2.2f);
		Assert.Equal(new Vector3(0, -0.4f, 0), banner.transform.position);
		Assert.False(ribbon.enabled || text.enabled);
		// An id already shown is ignored, while a new id's own line break is kept as given.
		AchievementUnlocked.ShowAchievement("Window", message);
		Assert.False(ribbon.enabled || text.enabled);
		string early = "The princess\nwaited by the window for a very long time";
		AchievementUnlocked.ShowAchievement("Early", early);
		Engine.Run(2.3f);
		Assert.Equal(early, text.text);
	}

	[Fact]
	public void DayOneAchievementsComeAt150And330Seconds()
	{
		Banner();
		Add<Day1AchievementsBehavior>("day1");
		// Half-second steps show Dia1 arriving between 149.5 and 151 s, and Dia1Music only by
		// about 331 s.
		Engine.Run(149.5f, 0.5f);
		Assert.False(PlayerPrefs.HasKey("Dia1"));
		Engine.Run(1.5f, 0.5f);
		Assert.True(PlayerPrefs.HasKey("Dia1"));
		Assert.False(PlayerPrefs.HasKey("Dia1Music"));
		Engine.Run(180f, 0.5f);
		Assert.True(PlayerPrefs.HasKey("Dia1Music"));
	}
}
