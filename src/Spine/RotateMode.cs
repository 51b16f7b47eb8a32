/*
 * Three rotate modes: Tangent, Chain and ChainScale; Tangent is the default.
 */
namespace Spine
{
	public enum RotateMode
	{
		Tangent, Chain, ChainScale
	}
}
