/*
 * Three pose sources for mixing: Setup, Current and CurrentLayered.
 */
namespace Spine
{
	public enum MixPose
	{
		Setup, Current, CurrentLayered
	}
}
