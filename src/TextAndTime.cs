/// <summary>
/// A text to show and the seconds it stays on screen.
/// </summary>
public class TextAndTime
{
	public string Text;
	public float Time;
}
