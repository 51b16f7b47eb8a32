/*
 * Delegate type for bone update callbacks, which are given the animated skeleton.
 */
namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
