/*
 * Checks the menu and end-of-game scenes through the SceneTest harness. Each test adds behaviours
 * with Add and advances simulated time with Engine.Frame and Engine.Run. Keys, clicks and touches
 * go in through Input, Press and Click. Results are read back from GUI.Drawn, Application's loaded
 * levels and PlayerPrefs. Small builders (Continue, InApp, Sound, MiniMap) give a component the
 * fields its script reads before the test drives it. Most timings bracket a scene delay: one run
 * stops just short of a threshold to show nothing happened yet, and the next passes it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// Returns the rect of the first drawn item with this text, so a click can aim at a button by
	/// its label instead of fixed coordinates.
	/// </summary>
	static Rect Drawn(string text) => GUI.Drawn.Find(d => d.text == text).rect;

	[Fact]
	public void GameOverTypesTheLabelSkipsOnTapThenFadesToContinue()
	{
		GameOverBehavior over = Add<GameOverBehavior>("over");
		GUITexture duke = Add<GUITexture>("PrinceDie", over.gameObject);
		Texture first = duke.texture = new Texture2D(4, 4);
		over.DukeAnim2 = new Texture2D(4, 4);
		GUIText label = Add<GUIText>("YouLose", over.gameObject);
		AudioSource music = Add<AudioSource>("countdownMusic", over.gameObject);
		// On the first frame the fade is fully opaque and the first prince texture is still shown;
		// 0.2 s later it swaps to DukeAnim2.
		Engine.Frame();
		Assert.Equal(1f, Fade());
		Assert.Same(first, duke.texture);
		Engine.Run(0.2f);
		Assert.Same(over.DukeAnim2, duke.texture);
		// About 2.96 s in, the fade has cleared but typing has not begun; half a second later only
		// 6 to 10 characters are out.
		Engine.Run(2.76f);
		Assert.Equal(0f, Fade());
		Assert.Equal("", label.text);
		Engine.Run(0.5f);
		Assert.InRange(label.text.Length, 6, 10);
		Assert.StartsWith(label.text, "You lose! \n \nYou will");
		// Holding Space for one frame skips the typing: the full text shows with "Tap to
		// Continue." but the trailing dots only appear over the next 0.3 s.
		Input.SetKey(KeyCode.Space, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Space, false);
		Assert.Contains("Tap to Continue.", label.text);
		Assert.DoesNotContain("...", label.text);
		Engine.Run(0.3f);
		Assert.EndsWith("She'll marry me! \n \nTap to Continue...", label.text);
		// The first tap only completed the text; a second tap is needed, after which the music is
		// silenced and Continue loads within a second.
		Assert.Empty(Application.LevelsLoaded);
		Press(KeyCode.Space);
		Engine.Run(1f);
		Assert.Equal(0f, music.volume);
		Assert.Equal("Continue", Application.loadedLevelName);
	}

	/// <summary>
	/// The script looks up the "img" child by name, so it must be parented to the stage; one frame
	/// is run before returning.
	/// </summary>
	static ContinueStageBehavior Continue()
	{
		ContinueStageBehavior stage = Add<ContinueStageBehavior>("continue");
		Add<GUITexture>("img", stage.gameObject);
		stage.PrincePic = Add<GUITexture>("prince");
		stage.PrincePic.texture = new Texture2D(4, 4);
		stage.Dying = Add<AudioSource>("dying");
		stage.InsertCoinText = Add<GUIText>("coin");
		Engine.Frame();
		return stage;
	}

	[Fact]
	public void ContinueCountsDownFromNineThenThePrinceDiesAndDayFiveLoads()
	{
		ContinueStageBehavior stage = Continue();
		GUITexture img = stage.transform.Find("img").guiTexture;
		// The countdown starts at digit nine, and with nothing stored the coin text reports zero
		// continues.
		Assert.Equal("Continue9", img.texture.name);
		Assert.Equal("Continues (0)", stage.InsertCoinText.text);
		Engine.Run(0.8f);
		Assert.InRange(img.color.a, 0.7f, 0.9f);
		// Over 40 frames the prince picture must alternate between the ContinueAnim texture and
		// the builder's texture, whose name is null; ordering null last makes the comparison
		// independent of set order.
		HashSet<Texture> blinks = new HashSet<Texture>();
		for (int frame = 0; frame < 40; frame++, Engine.Frame())
			blinks.Add(stage.PrincePic.texture);
		Assert.Equal(new[] { "ContinueAnim", null }, blinks.Select(t => t.name).OrderBy(n => n == null));
		Assert.Equal("Continue8", img.texture.name);
		Assert.Equal("Tap to Insert Coin", stage.InsertCoinText.text);
		// From digit 8, 10.6 s more reaches digit 1 without the dying sound; 1.5 s after that the
		// prince dies.
		Engine.Run(10.6f);
		Assert.Equal("Continue1", img.texture.name);
		Assert.False(stage.Dying.isPlaying);
		Engine.Run(1.5f);
		Assert.True(stage.Dying.isPlaying);
		Assert.Equal("ContinueDie", stage.PrincePic.texture.name);
		Engine.Run(1.1f);
		// The dead prince is greyed to half color and alpha, and Day5 loads only after two more
		// seconds.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), stage.PrincePic.color);
		Assert.Empty(Application.LevelsLoaded);
		Engine.Run(2f);
		Assert.Equal(new[] { "Day5" }, Application.LevelsLoaded);
	}

	[Fact]
	public void ContinueTapLoadsInApp()
	{
		Continue();
		// A single touch counts as a tap.
		Input.touchCount = 1;
		Engine.Frame();
		Assert.Equal("InApp", Application.loadedLevelName);
	}

	/// <summary>
	/// Sets the two textures, both styles and the four strings the mock store screen draws, then
	/// runs one frame.
	/// </summary>
	static MockInAppBehaviour InApp()
	{
		MockInAppBehaviour inApp = Add<MockInAppBehaviour>("inapp");
		inApp.img = new Texture2D(50, 50);
		inApp.Heart = new Texture2D(10, 10);
		inApp.Style = new GUIStyle();
		inApp.ButtonStyle = new GUIStyle();
		(inApp.Title, inApp.BuyButtonText, inApp.CancelButtonText, inApp.BuyedMsg) = ("Continue?", "Buy", "Cancel", "Thanks");
		Engine.Frame();
		return inApp;
	}

	[Fact]
	public void InAppBuyShowsThanksThenAClickSavesOneContinueAndLoadsDayFive()
	{
		InApp();
		// The null entry is the image between the title and the two buttons.
		Assert.Equal(new[] { "Continue?", null, "Buy", "Cancel" }, GUI.Drawn.Select(d => d.text));
		Click(Drawn("Buy"));
		Engine.Frame();
		Assert.Equal(new[] { "Thanks", null }, GUI.Drawn.Select(d => d.text));
		// A click on Thanks four seconds after buying still loads nothing in the next five
		// seconds; only the later click is followed, between 4.5 and 5.5 s, by one saved continue
		// and Day5.
		Engine.Run(4f);
		Click(Drawn("Thanks"));
		Engine.Run(5f);
		Assert.Empty(Application.LevelsLoaded);
		Engine.Run(8f);
		Click(Drawn("Thanks"));
		Engine.Run(4.5f);
		Assert.False(PlayerPrefs.HasKey("Continues"));
		Engine.Run(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Continues"));
		Assert.Equal(new[] { "Day5" }, Application.LevelsLoaded);
	}

	[Fact]
	public void InAppCancelLoadsContinue()
	{
		InApp();
		Click(Drawn("Cancel"));
		Assert.Equal("Continue", Application.loadedLevelName);
	}

	[Fact]
	public void StoreStoresOneContinueOnlyWhenPaid()
	{
		// Until Billing.Paid is set a purchase stores nothing; once it is, one continue is saved.
		InAppManager.Initialize();
		InAppManager.PurchaseContinue();
		Assert.False(PlayerPrefs.HasKey("Continues"));
		Billing.Paid = true;
		InAppManager.PurchaseContinue();
		Assert.Equal(1, PlayerPrefs.GetInt("Continues"));
	}

	/// <summary>
	/// A playing source tagged "Sounds", the group the pause tests expect to stop and resume.
	/// </summary>
	static AudioSource Sound()
	{
		AudioSource sound = Add<AudioSource>("sound");
		sound.gameObject.tag = "Sounds";
		sound.Play();
		return sound;
	}

	[Fact]
	public void EscapePausesOnlyWhilePauseIsActive()
	{
		SceneBehavior scene = Add<SceneBehavior>("scene");
		AudioSource sound = Sound();
		// With ActivatePause off, Escape neither pauses nor stops sound.
		scene.ActivatePause = false;
		Press(KeyCode.Escape);
		Assert.False(PauseBehaviour.IsPaused);
		Assert.True(sound.isPlaying);
		scene.ActivatePause = true;
		// Two presses still leave the game paused with PauseScene loaded once, so a second Escape
		// neither resumes nor reloads.
		Press(KeyCode.Escape);
		Press(KeyCode.Escape);
		Assert.True(PauseBehaviour.IsPaused);
		Assert.Equal(new[] { "PauseScene" }, Application.LevelsLoaded);
		Assert.False(sound.isPlaying);
	}

	static MiniMapMenu MiniMap()
	{
		MiniMapMenu map = Add<MiniMapMenu>("minimap");
		// One texture name per unlock stage, MiniMap0 to MiniMap6.
		map.MiniMaps = Enumerable.Range(0, 7).Select(i => "MiniMap" + i).ToList();
		return map;
	}

	[Fact]
	public void PauseMenuBackPageRevisitAndBackgroundPause()
	{
		AudioSource sound = Sound();
		PauseBehaviour.GoPause();
		PauseBehaviour menu = Add<PauseBehaviour>("menu");
		menu.TextImg = new Texture2D(800, 400);
		Engine.Frame();
		// The 800×400 image is centred on a 1280×720 screen: (1280 − 800) / 2 = 240 and (720 −
		// 400) / 2 = 160.
		Assert.Equal(new Rect(240, 160, 800, 400), GUI.Drawn[0].rect);
		Click(new Rect(540, 420, 450, 100));
		Assert.NotNull(Application.LastOpenedURL);
		Click(new Rect(540, 290, 240, 80));
		Assert.Equal(new[] { "PauseScene", "MiniMap" }, Application.LevelsLoaded);
		MiniMap();
		Engine.Frame();
		// While the minimap exists the pause menu hides its image; Escape closes the minimap and
		// brings the image back.
		Assert.DoesNotContain(GUI.Drawn, d => d.texture == menu.TextImg);
		Press(KeyCode.Escape);
		Assert.Null(GameObject.Find("minimap"));
		Assert.Contains(GUI.Drawn, d => d.texture == menu.TextImg);
		// The resume region unpauses, restarts tagged sounds and destroys the menu object.
		Click(new Rect(540, 160, 450, 100));
		Assert.False(PauseBehaviour.IsPaused);
		Assert.True(sound.isPlaying);
		Assert.Null(GameObject.Find("menu"));

		menu = Add<PauseBehaviour>("menu");
		menu.TextImg = new Texture2D(800, 400);
		// Losing focus pauses just like the menu does; regaining it and running a frame resumes
		// and removes the menu.
		menu.gameObject.SendMessage("OnApplicationPause", true);
		Assert.True(PauseBehaviour.IsPaused);
		Assert.False(sound.isPlaying);
		menu.gameObject.SendMessage("OnApplicationPause", false);
		Engine.Frame();
		Assert.False(PauseBehaviour.IsPaused);
		Assert.Null(GameObject.Find("menu"));
	}

	[Theory]
	[InlineData(2, 0, 2, 2, "StageResume2")]
	[InlineData(7, 0, 5, 0, "Intro")]
	[InlineData(4, 0, 4, 4, "GameOver")]
	[InlineData(5, 0, 5, 5, "StageResumeDead")]
	[InlineData(7, 1, 6, 6, "StageResume5")]
	[InlineData(7, 1, 6, 5, "StageResume5")]
	public void MiniMapShowsTheUnlockedMapAndOnlyUnlockedSpotsLoad(int days, int continues, int image, int spot, string level)
	{
		PlayerPrefs.SetInt("UnLockedDays", days);
		PlayerPrefs.SetInt("Continues", continues);
		PauseBehaviour.IsPaused = true;
		MiniMap();
		Engine.Frame();
		Assert.Equal("MiniMap" + image, GUI.Drawn[0].texture.name);
		Rect map = GUI.Drawn[0].rect;
		// Spot centres are fixed offsets from the drawn map's corner, each 24×24.
		Rect Spot(int i) => new Rect(map.x + new[] { -2, 37, 25, 75, 93, -5, -2 }[i], map.y + new[] { 154, 125, 75, 84, 35, 18, -9 }[i], 24, 24);
		if (continues == 0)
		{
			// Without continues, the spot just past the last reachable one, min(days, 5) + 1, must
			// load nothing; with 7 days that is spot 6.
			Click(Spot(System.Math.Min(days, 5) + 1));
			Assert.Empty(Application.LevelsLoaded);
		}
		Click(Spot(spot));
		// Only distinct level names are compared, so the test does not depend on how many times
		// the level was recorded.
		Assert.Equal(new[] { level }, Application.LevelsLoaded.Distinct());
		Assert.False(PauseBehaviour.IsPaused);
	}

	[Fact]
	public void MiniMapSideStripClosesAndTellsThePauseMenu()
	{
		int back = 0;
		// BackPressed is static, so the handler is removed before asserting to keep it from
		// counting in later tests.
		System.EventHandler told = (s, e) => back++;
		MiniMapMenu.BackPressed += told;
		MiniMap();
		Engine.Frame();
		// A click on the strip at x 1200 raises the event once and destroys the minimap.
		Click(new Rect(1200, 300, 10, 10));
		MiniMapMenu.BackPressed -= told;
		Assert.Equal(1, back);
		Assert.Null(GameObject.Find("minimap"));
	}

	[Fact]
	public void FinalSceneFadesTheRoomThenPlaysPixelFramesAndFadesOut()
	{
		FinalSceneBehaviour final = Add<FinalSceneBehaviour>("final");
		final.SceneB = Add<SceneBehavior>("scene");
		final.FinalPixelFrames = new List<Texture2D> { new Texture2D(10, 10), new Texture2D(10, 10), new Texture2D(10, 10) };
		final.Scenario = new Texture2D(20, 10);
		final.White = new Texture2D(1, 1);
		final.Room = new GameObject("room");
		final.FinalScene = new GameObject("finalScene");
		MeshRenderer fader = Add<MeshRenderer>("fader");
		final.Fader = fader.gameObject;
		(final.Scale, final.StartTime, final.PixelTime, final.EndTime) = (1, 1, 4, 10);
		Engine.Frame();
		Assert.False(fader.enabled);
		// At 1.5 s the fader is on and half faded; by 2.5 s the room is gone, the fade is still
		// partial and nothing is drawn.
		Engine.Run(1.5f);
		Assert.True(fader.enabled);
		Assert.InRange(fader.material.color.a, 0.3f, 0.7f);
		Engine.Run(1f);
		Assert.Null(GameObject.Find("room"));
		Assert.InRange(fader.material.color.a, 0.3f, 0.7f);
		Assert.Empty(GUI.Drawn);
		// At 4.5 s pausing is turned off and the final scene removed. Drawing goes scenario, one
		// pixel frame centred at ((1280 − 10) / 2, (720 − 10) / 2) = (635, 355), then an almost
		// opaque white overlay.
		Engine.Run(2f);
		Assert.False(final.SceneB.ActivatePause);
		Assert.Null(GameObject.Find("finalScene"));
		Assert.InRange(Fade(), 0.2f, 0.8f);
		Texture frame = GUI.Drawn[1].texture;
		Assert.Equal(new Texture[] { final.Scenario, frame, final.White }, GUI.Drawn.Select(d => d.texture));
		Assert.Contains(frame, final.FinalPixelFrames);
		Assert.Equal(new Rect(635, 355, 10, 10), GUI.Drawn[1].rect);
		Assert.InRange(GUI.Drawn[2].color.a, 0.9f, 0.99f);
		Engine.Run(0.4f);
		Assert.NotSame(frame, GUI.Drawn[1].texture);
		// Past EndTime the frame and the scenario share the same alpha, so they fade out together.
		Engine.Run(6f);
		Assert.InRange(GUI.Drawn[1].color.a, 0.9f, 0.99f);
		Assert.Equal(GUI.Drawn[1].color.a, GUI.Drawn[0].color.a);
	}
}
