/*
 * Tests the story scenes. These include the day workflow that ends on the prince's trigger and
 * loads Day1, and the line-by-line narration. They also cover the stage GUI animations, the stage
 * tally that counts up points and hands over to the map or final narration, the map animation, the
 * dead tally, and the credits. Narration() wraps a text asset in a NarrationTextBehaviour that
 * other scenes hold and start. Screen maths assumes a 1280×720 screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoryTests : SceneTest
{
	/// <summary>
	/// Adds the narration and gives it a text asset; nothing is drawn until BeginNarration is
	/// called.
	/// </summary>
	static NarrationTextBehaviour Narration(string text)
	{
		NarrationTextBehaviour narration = Add<NarrationTextBehaviour>("narration");
		narration.Narration = Text(text);
		return narration;
	}

	[Fact]
	public void DaySceneFadesOutOnThePrinceClearsNarratesThenLoadsDayOne()
	{
		ArrowControllerBehavior pad = Pad();
		Camera main = Add<Camera>("main");
		main.gameObject.tag = "MainCamera";
		new GameObject("child").transform.parent = main.transform;
		SceneWorkFlowBehaviour flow = Add<SceneWorkFlowBehaviour>("flow");
		flow.EndMsg = Narration("It was dark");
		flow.Objects = new GameObject("objects");
		flow.BackgroundMusic = new AudioClip();
		flow.AmbienceMusic = new AudioClip();
		// The first frame starts the singleton music looping on the background clip behind an
		// opaque fade, which is gone by 2.1 s.
		Engine.Frame();
		AudioSource music = SingletonMusic.Instance.audio;
		Assert.True(music.isPlaying && music.loop);
		Assert.Same(flow.BackgroundMusic, music.clip);
		Assert.Equal(1f, Fade());
		Engine.Run(2.1f);
		Assert.Null(GameObject.Find("CameraFade"));
		// Only a collider named "prince" ends the day; one named "crow" leaves the scene running.
		flow.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("crow"));
		Engine.Run(4.1f);
		Assert.Null(GameObject.Find("CameraFade"));
		flow.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("prince"));
		// About 3 s after the prince arrives the music is silent and the fade is three-quarters
		// in, but the game is not yet paused.
		Engine.Run(3.05f);
		Assert.Equal(0f, music.volume);
		Assert.InRange(Fade(), 0.7f, 0.8f);
		Assert.False(PauseBehaviour.IsPaused);
		// Once fully faded, the pad buttons, Objects and camera children are destroyed, the music
		// switches to ambience and the game is paused for the narration.
		Engine.Run(1f);
		Assert.Equal(1f, Fade());
		Assert.True(pad.ButtonA == null && pad.ButtonB == null && flow.Objects == null);
		Assert.Equal(0, main.transform.childCount);
		Assert.Same(flow.AmbienceMusic, music.clip);
		Assert.True(PauseBehaviour.IsPaused);
		Engine.Run(4f);
		Assert.Empty(Application.LevelsLoaded);
		// Day1 loads between 8 and 9 s after the trigger, with default gravity restored, pausing
		// cleared and music still playing.
		Engine.Run(1f);
		Assert.Equal(new[] { "Day1" }, Application.LevelsLoaded);
		Assert.Equal(new Vector3(0, -10, 0), Physics.gravity);
		Assert.False(PauseBehaviour.IsPaused);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void NarrationShowsEachLineInOrderWithFadesThenCompletesOnce()
	{
		NarrationTextBehaviour narration = Narration("First\nSecond");
		int completed = 0;
		narration.NarrationCompleted += (s, e) => completed++;
		// Nothing is drawn before BeginNarration, even after three seconds.
		Engine.Run(3f);
		Assert.Empty(GUI.Drawn);
		narration.BeginNarration();
		// Each line fades in over about a second, holds, and fades out; the second line is up by 6
		// s.
		Engine.Run(0.5f);
		Drawing line = Assert.Single(GUI.Drawn);
		Assert.Equal("First", line.text);
		Assert.InRange(line.color.a, 0.4f, 0.6f);
		Engine.Run(1.5f);
		Assert.Equal(1f, GUI.Drawn[0].color.a);
		Engine.Run(2f);
		Assert.InRange(GUI.Drawn[0].color.a, 0.4f, 0.6f);
		Engine.Run(2f);
		Assert.Equal("Second", GUI.Drawn[0].text);
		Assert.Equal(0, completed);
		Engine.Run(3.1f);
		Assert.Empty(GUI.Drawn);
		// Drawing stops by about 9.1 s and the completion event fires once, by 11.1 s.
		Engine.Run(2f);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void StageTextsPlayAtThreeAndEightSecondsAndMessagesSwapWithFades()
	{
		GUIanimation gui = Add<GUIanimation>("gui");
		gui.stageText = Add<GUITexture>("stage");
		gui.daysleft = Add<GUITexture>("days");
		Animation stage = gui.stageText.gameObject.AddComponent<Animation>(), days = gui.daysleft.gameObject.AddComponent<Animation>();
		gui.EndMsg = Add<GUIText>("msg");
		stage.Play();
		days.Play();
		// The first frame stops both animations, shows "But..." and leaves it transparent.
		Engine.Frame();
		Assert.False(stage.isPlaying || days.isPlaying);
		Assert.Equal("But...", gui.EndMsg.text);
		Engine.Run(2.9f);
		Assert.Equal(0f, gui.EndMsg.color.a);
		Assert.False(stage.isPlaying);
		// The stage text animation starts between 2.9 and 3.1 s, and the days-left one between 7.9
		// and 8.1 s.
		Engine.Run(0.2f);
		Assert.True(stage.isPlaying);
		Engine.Run(4.8f);
		Assert.False(days.isPlaying);
		Engine.Run(0.2f);
		Assert.True(days.isPlaying);
		gui.EndMsg.color = Color.white;
		// setMsg first fades the old text halfway out by 0.5 s, swaps to the new message at zero
		// alpha, then fades it in.
		gui.setMsg(1);
		Engine.Run(0.5f);
		Assert.Equal("But...", gui.EndMsg.text);
		Assert.InRange(gui.EndMsg.color.a, 0.4f, 0.6f);
		Engine.Run(1f);
		Assert.Equal("What about the princess?", gui.EndMsg.text);
		Assert.Equal(0f, gui.EndMsg.color.a);
		Engine.Run(1.6f);
		Assert.Equal(1f, gui.EndMsg.color.a);
	}

	static MapBehaviour Map()
	{
		MapBehaviour map = Add<MapBehaviour>("map");
		// Scale 2 makes the 100×50 map 200×100 and each 8×8 prince frame 16×16.
		map.Scale = 2;
		map.Map = new Texture2D(100, 50);
		map.Prince = new[] { new Texture2D(8, 8), new Texture2D(8, 8) };
		map.Positions = new List<Vector2> { new Vector2(10, 10), new Vector2(30, 20), new Vector2(40, 40) };
		return map;
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void StageTallyNarratesTypesAndCountsThenMapAndFinalNarration(bool showMap, bool afterAnother)
	{
		// Two stored continues become the final Continues figure.
		PlayerPrefs.SetInt("Continues", 2);
		StageResumeBehavior Tally()
		{
			StageResumeBehavior t = Add<AudioSource>("tally").gameObject.AddComponent<StageResumeBehavior>();
			foreach (string name in new[] { "ClickToContinue", "ContinuesPoints", "EnemiesKilledPoints", "StageTimePoints", "ExperiencePoints", "PointsPoints", "Level", "Title" })
				Add<GUIText>(name, t.gameObject);
			foreach (string name in new[] { "Continues", "EnemiesKilled", "Experience", "Points", "StageTime" })
				Add<GUIText>(name, t.gameObject).text = name;
			Add<AudioSource>("score");
			t.Narration = Narration("Night fell");
			t.FinalText = Narration("Morning came");
			return t;
		}
		StageResumeBehavior first = null;
		// An earlier tally that has already moved on to StageResume1 must not react to this one;
		// its final narration must never get an iTween.
		if (afterAnother)
		{
			first = Tally();
			Engine.Frame();
			Application.LoadLevel("StageResume1");
			Engine.Frame();
			Application.LevelsLoaded.Clear();
		}
		StageResumeBehavior tally = Tally();
		tally.ShowMap = showMap;
		tally.DayToLoad = "3";
		MapBehaviour map = Map();
		GUIText Child(string name) => tally.transform.Find(name).guiText;
		// The narration draws first while the stat texts are hidden and blank; by 5 s they show
		// and the score sound plays.
		Engine.Frame();
		Assert.Equal("Night fell", GUI.Drawn[0].text);
		Assert.False(Child("EnemiesKilled").enabled);
		Assert.Equal("", Child("EnemiesKilled").text);
		Engine.Run(5f);
		Assert.True(Child("EnemiesKilled").enabled);
		Assert.True(GameObject.Find("score").audio.isPlaying);
		Engine.Run(3f);
		Assert.Equal("EnemiesKilled", Child("EnemiesKilled").text);
		// At 8 s the enemies count is still climbing toward 53, so the points read between 1 and
		// 52.
		Assert.InRange(int.Parse(Child("EnemiesKilledPoints").text), 1, 52);
		Engine.Run(25f);
		foreach (var (name, points) in new[] { ("EnemiesKilled", "53"), ("StageTime", "4324"), ("Points", "21443"), ("Experience", "14342"), ("Continues", "2") })
		{
			Assert.Equal(name, Child(name).text);
			Assert.Equal(points, Child(name + "Points").text);
		}
		Assert.Equal("TAP TO CONTINUE...", Child("ClickToContinue").text);
		// The first tap starts the map only when ShowMap is set; the second starts the fully
		// opaque final narration.
		Press(KeyCode.Space);
		Assert.Equal(showMap, map.enabled);
		Engine.Run(3f);
		Press(KeyCode.Space);
		Assert.True(GUI.Drawn[0].color.a >= 1);
		Engine.Run(2f);
		// Without the map, Day3 loads within two seconds; with it, Day3 loads later, and only once
		// either way.
		Assert.Equal(!showMap, Application.LevelsLoaded.Contains("Day3"));
		Engine.Run(15f);
		Assert.Equal(new[] { "Day3" }, Application.LevelsLoaded);
		Assert.True(first?.FinalText.GetComponent<iTween>() == null);
	}

	[Fact]
	public void MapFadesInMovesThePrinceAlongPositionsFadesOutAndFinishes()
	{
		MapBehaviour map = Map();
		int finished = 0;
		System.EventHandler done = (s, e) => finished++;
		MapBehaviour.Finished += done;
		Engine.Run(2f);
		Assert.Empty(GUI.Drawn);
		MapBehaviour.Begin();
		Engine.Run(1f);
		// Map centred: (1280 − 200) / 2 = 540 and (720 − 100) / 2 = 310. The prince starts at 540
		// + 10 × 2 = 560 and 310 + 10 × 2 = 330.
		Assert.Equal(new Rect(540, 310, 200, 100), GUI.Drawn[0].rect);
		Assert.Equal(new Rect(560, 330, 16, 16), GUI.Drawn[1].rect);
		Assert.InRange(GUI.Drawn[1].color.a, -0.1f, 0.1f);
		Engine.Run(3f);
		// The prince moves between positions; the last one is 540 + 40 × 2 = 620 on x, so it ends
		// just short of or at 620.
		Assert.InRange(GUI.Drawn[1].rect.x, 580f, 620f);
		Assert.InRange(GUI.Drawn[1].rect.y, 340f, 390f);
		Engine.Run(4f);
		Assert.InRange(GUI.Drawn[1].rect.x, 618f, 620f);
		Assert.InRange(GUI.Drawn[1].color.a, 0f, 0.9f);
		Assert.Equal(0, finished);
		// The static Finished event fires once by 10 s and drawing stops; the handler is removed
		// so it cannot count in other tests.
		Engine.Run(2f);
		MapBehaviour.Finished -= done;
		Assert.Equal(1, finished);
		Assert.Empty(GUI.Drawn);
	}

	[Fact]
	public void DeadTallyNarratesThenLoadsDaySix()
	{
		Add<StateResumeDeadBehaviour>("dead").Narration = Narration("He fell");
		// Day6 loads between 4 and 5 s.
		Engine.Run(4f);
		Assert.Empty(Application.LevelsLoaded);
		Engine.Run(1f);
		Assert.Equal("Day6", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsFadePairsOfLinesFrom52SecondsAndTheScreenFrom150()
	{
		CreditsBehaviour credits = Add<CreditsBehaviour>("credits");
		credits.Credits = Text("a\nb\nc\nd\ne\nf\ng");
		credits.Style = new GUIStyle();
		// From 52 s, lines are shown in pairs joined by "\r\n"; the first pair is at 0.75 alpha at
		// 56.5 s, full at 57.5 s and half at 60 s.
		Engine.Run(56.5f, 0.5f);
		Assert.Equal("a\r\nb", GUI.Drawn[0].text);
		Assert.Equal(0.75f, GUI.Drawn[0].color.a);
		Engine.Run(1f, 0.5f);
		Assert.Equal(1f, GUI.Drawn[0].color.a);
		Engine.Run(2.5f, 0.5f);
		Assert.Equal(0.5f, GUI.Drawn[0].color.a);
		Engine.Run(4.5f, 0.5f);
		Assert.Equal("c\r\nd", GUI.Drawn[0].text);
		Assert.Equal(1f, GUI.Drawn[0].color.a);
		// The odd last line is shown alone with a trailing line break. The screen fade starts only
		// after about 150.5 s, reaching 0.01 to 0.03 by 152 s.
		Engine.Run(86f, 0.5f);
		Assert.Equal("g\r\n", GUI.Drawn[0].text);
		Assert.Equal(1f, GUI.Drawn[0].color.a);
		Assert.Null(GameObject.Find("CameraFade"));
		Engine.Run(1.5f, 0.5f);
		Assert.InRange(Fade(), 0.01f, 0.03f);
	}
}
