using UnityEngine;

/// <summary>
/// The screen size the layout uses, and the scale that maps the screens' 1280 x 720 design layout
/// onto it.
/// </summary>
public static class ResolutionBevahivour
{
	private static float ResolutionScale = 1f;
	
	public static Vector2 ActualResolution
	{
		get { return new Vector2(Screen.width * ResolutionScale, Screen.height * ResolutionScale); }
	}
	
	/// <summary>
	/// The largest scale at which the whole design layout fits the screen.
	/// </summary>
	public static float MainScale
	{
		get { return Mathf.Min(ActualResolution.x / 1280f, ActualResolution.y / 720f); }
	}
	
	/// <summary>
	/// Lays out at that fraction of the screen's resolution.
	/// </summary>
	public static void SetResolution(float resolution)
	{
		ResolutionScale = resolution;
	}
}
