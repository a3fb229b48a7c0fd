using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene and save; helpers lay objects out as a scene would.</summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		PauseBehaviour.IsPaused = false;
		Billing.Paid = false;
		UnityEngine.Random.seed = 7;
	}

	protected static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	protected static TextAsset Text(string text) => new TextAsset { text = text };

	/// <summary>The alpha of the camera fade's texture.</summary>
	protected static float Fade() => GameObject.Find("CameraFade").guiTexture.color.a;

	/// <summary>A pad (ArrowControllerBehavior) with its textures and camera, started.</summary>
	protected static ArrowControllerBehavior Pad()
	{
		ArrowControllerBehavior pad = Add<GUITexture>("pad").gameObject.AddComponent<ArrowControllerBehavior>();
		pad.Background = pad.guiTexture;
		pad.Stick = Add<GUITexture>("stick");
		pad.ButtonA = Add<GUITexture>("A");
		pad.ButtonB = Add<GUITexture>("B");
		pad.MainCamera = Add<Camera>("camera");
		Engine.Frame();
		return pad;
	}

	/// <summary>Holds the key for one frame, then lets it go for one.</summary>
	protected static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
		Engine.Frame();
	}

	/// <summary>A left click (down one frame, up the next) in the middle of a GUI rect.</summary>
	protected static void Click(Rect r)
	{
		Input.mousePosition = new Vector3(r.x + r.width / 2, Screen.height - r.y - r.height / 2, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}
}
