/*
 * Anything that exposes an untyped renderer object through a read-only property.
 */
namespace Spine
{
	public interface IHasRendererObject
	{
		object RendererObject { get; }
	}
}
