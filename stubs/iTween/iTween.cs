// Replacement for the iTween tween library, written from the game's calls. Each tween is a
// component on the object it changes: after its delay it runs linearly over its time, ends exactly
// on its target, and sends oncomplete (and onupdate for ValueTo) to its target with SendMessage.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static GameObject cameraFade;

	float startTime, time;
	float[] from, to;
	bool angles;
	Func<float[]> read;
	Action<float[]> write;
	string onupdate, oncomplete;
	GameObject onupdatetarget, oncompletetarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	static float Get(Hashtable args, string key, float otherwise) => args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;

	static iTween Launch(GameObject target, Hashtable args, Func<float[]> read, Action<float[]> write, params float[] to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.startTime = Time.time + Get(args, "delay", 0);
		tween.time = Get(args, "time", 1);
		tween.read = read;
		tween.write = write;
		tween.to = to;
		tween.onupdate = args["onupdate"] as string;
		tween.onupdatetarget = args["onupdatetarget"] as GameObject ?? target;
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
		return tween;
	}

	/// <summary>A "From" tween: shows the given values now and runs back to the present ones.</summary>
	static void LaunchFrom(GameObject target, Hashtable args, Func<float[]> read, Action<float[]> write, params float[] from)
	{
		float[] present = read();
		write(from);
		Launch(target, args, () => from, write, present);
	}

	void Update()
	{
		if (Time.time < startTime)
			return;
		if (from == null)
		{
			from = read();
			if (angles)
				to = to.Select((a, i) => from[i] + Mathf.DeltaAngle(from[i], a)).ToArray();
		}
		// Keys such as "easetype" and "looptype" are never read, so every tween is linear and runs
		// once, whereas real iTween eases with easeOutExpo by default.
		float t = time > 0 ? Mathf.Clamp01((Time.time - startTime) / time) : 1;
		float[] now = t < 1 ? from.Select((f, i) => f + (to[i] - f) * t).ToArray() : to;
		write?.Invoke(now);
		if (onupdate != null)
			onupdatetarget.SendMessage(onupdate, now[0]);
		if (t >= 1)
		{
			Destroy(this);
			if (oncomplete != null)
				oncompletetarget.SendMessage(oncomplete);
		}
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));

	public static void MoveTo(GameObject target, Hashtable args)
	{
		// Only a Vector3 "position" is read, so a missing key throws here, whereas real iTween
		// also takes a Transform there, or "x", "y", "z" or "path" keys.
		Vector3 p = (Vector3)args["position"];
		Transform t = target.transform;
		Launch(target, args, () => new[] { t.position.x, t.position.y, t.position.z }, v => t.position = new Vector3(v[0], v[1], v[2]), p.x, p.y, p.z);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 e = t.eulerAngles;
		Launch(target, args, () => new[] { t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z }, v => t.rotation = Quaternion.Euler(v[0], v[1], v[2]),
			Get(args, "x", e.x), Get(args, "y", e.y), Get(args, "z", e.z)).angles = true;
	}

	/// <summary>Changes the colours of the object's GUITexture, GUIText and renderer, and its children's.</summary>
	static void Tint(GameObject target, Func<Color, Color> change)
	{
		if (target.guiTexture != null)
			target.guiTexture.color = change(target.guiTexture.color);
		if (target.guiText != null)
			target.guiText.color = change(target.guiText.color);
		Renderer renderer = target.GetComponent<Renderer>();
		if (renderer != null)
			renderer.material.color = change(renderer.material.color);
		foreach (Transform child in target.transform)
			Tint(child.gameObject, change);
	}

	static float[] ReadColor(GameObject target)
	{
		Color? first = null;
		Tint(target, c => { first ??= c; return c; });
		Color color = first ?? Color.white;
		return new[] { color.r, color.g, color.b, color.a };
	}

	static Func<float[]> ReadAlpha(GameObject target) => () => new[] { ReadColor(target)[3] };
	static Action<float[]> WriteAlpha(GameObject target) => v => Tint(target, c => new Color(c.r, c.g, c.b, v[0]));

	public static void FadeTo(GameObject target, float alpha, float time) => FadeTo(target, Hash("amount", alpha, "time", time));
	public static void FadeTo(GameObject target, Hashtable args) => Launch(target, args, ReadAlpha(target), WriteAlpha(target), Get(args, "amount", 0));
	public static void FadeFrom(GameObject target, Hashtable args) => LaunchFrom(target, args, ReadAlpha(target), WriteAlpha(target), Get(args, "amount", 0));

	public static void ColorTo(GameObject target, Color color, float time) =>
		Launch(target, Hash("time", time), () => ReadColor(target), v => Tint(target, c => new Color(v[0], v[1], v[2], v[3])), color.r, color.g, color.b, color.a);

	public static void ValueTo(GameObject target, Hashtable args) =>
		Launch(target, args, () => new[] { Get(args, "from", 0) }, null, Get(args, "to", 0));

	static Func<float[]> ReadAudio(GameObject target) => () => new[] { target.audio.volume, target.audio.pitch };
	static Action<float[]> WriteAudio(GameObject target) => v => { target.audio.volume = v[0]; target.audio.pitch = v[1]; };

	public static void AudioTo(GameObject target, float volume, float pitch, float time) => AudioTo(target, Hash("volume", volume, "pitch", pitch, "time", time));
	public static void AudioTo(GameObject target, Hashtable args) =>
		Launch(target, args, ReadAudio(target), WriteAudio(target), Get(args, "volume", target.audio.volume), Get(args, "pitch", target.audio.pitch));
	public static void AudioFrom(GameObject target, float volume, float pitch, float time) =>
		LaunchFrom(target, Hash("time", time), ReadAudio(target), WriteAudio(target), volume, pitch);

	/// <summary>Puts a full-screen, transparent texture over the scene for the camera fades.</summary>
	public static GameObject CameraFadeAdd(Texture2D texture)
	{
		if (cameraFade == null)
		{
			cameraFade = new GameObject("CameraFade");
			GUITexture fade = cameraFade.AddComponent<GUITexture>();
			fade.texture = texture;
			fade.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
			fade.color = new Color(0.5f, 0.5f, 0.5f, 0);
		}
		return cameraFade;
	}

	public static void CameraFadeTo(float amount, float time) => CameraFadeTo(Hash("amount", amount, "time", time));
	public static void CameraFadeTo(Hashtable args) => FadeTo(CameraFadeAdd(null), args);
	public static void CameraFadeFrom(float amount, float time) => CameraFadeFrom(Hash("amount", amount, "time", time));
	public static void CameraFadeFrom(Hashtable args) => FadeFrom(CameraFadeAdd(null), args);

	public static void CameraFadeDestroy()
	{
		if (cameraFade != null)
			Destroy(cameraFade);
	}

	/// <summary>The point that part of the way along the path, each leg taking an equal share.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		// This stub walks straight legs, whereas real iTween's PointOnPath follows a curved spline
		// through the nodes. For example, 3 nodes at percent 0.75 give along 1.5, so the point is
		// halfway along the second leg.
		float along = Mathf.Clamp01(percent) * (path.Length - 1);
		int leg = Math.Min((int)along, path.Length - 2);
		return Vector3.Lerp(path[leg], path[leg + 1], along - leg);
	}
}
