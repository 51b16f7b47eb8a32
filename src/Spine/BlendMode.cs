/*
 * Four blend modes for Spine rendering; Normal is the zero default.
 */
namespace Spine
{
	public enum BlendMode
	{
		Normal,
		Additive,
		Multiply,
		Screen
	}
}
