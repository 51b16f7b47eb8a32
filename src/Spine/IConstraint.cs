/*
 * Spine constraint contract: an updatable item with a read-only Order value.
 */
namespace Spine
{
	public interface IConstraint : IUpdatable
	{
		int Order { get; }
	}
}
