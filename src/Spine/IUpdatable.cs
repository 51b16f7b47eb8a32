/*
 * Minimal contract for objects updated through a parameterless Update call.
 */
namespace Spine
{
	public interface IUpdatable
	{
		void Update ();
	}
}
