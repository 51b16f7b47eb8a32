/*
 * Delegate type for handlers that receive one Spine Event.
 */
namespace Spine.Unity.Playables {
	public delegate void SpineEventDelegate(Event e);
}
