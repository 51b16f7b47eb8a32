/*
 * Three spacing modes: Length, Fixed and Percent; Length is the default.
 */
namespace Spine
{
	public enum SpacingMode
	{
		Length, Fixed, Percent
	}
}
