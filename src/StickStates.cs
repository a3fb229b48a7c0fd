/// <summary>
/// States of the pad's stick.
/// </summary>
public enum StickStates
{
	Released,
	Pressed,
	NotMoving
}
