/*
 * Animated skeleton contract: the Skeleton plus three bone update events.
 */
namespace Spine.Unity {
	public interface ISkeletonAnimation {
		Skeleton Skeleton { get; }

		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;
	}
}
