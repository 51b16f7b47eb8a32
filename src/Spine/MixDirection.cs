/*
 * Two mixing directions for Spine animation blending: In and Out.
 */
namespace Spine
{
	public enum MixDirection
	{
		In, Out
	}
}
