/*
 * Texture wrap options; MirroredRepeat is the zero default here.
 */
namespace Spine
{
	public enum TextureWrap
	{
		MirroredRepeat,
		ClampToEdge,
		Repeat,
	}
}
