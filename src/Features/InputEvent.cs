/*
 * Lists the kinds of input event a callback can be tied to.
 */
namespace Features
{
	public enum InputEvent
	{
		KeyPressed,
		KeyDown,
		KeyUp,
		PositionChanged
	}
}
