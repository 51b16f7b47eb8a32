/*
 * Null-tolerant lookups from a SkeletonAnimation to its skeleton data, animations and animation
 * names. Each step uses Unity's object truth test and passes null along. A missing or destroyed
 * component or data asset therefore yields null instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;

public static class SpineExtensions
{
    public static SkeletonData GetSkeletonData(this SkeletonAnimation skeletonAnimation)
    {
        var skeletonDataAsset = skeletonAnimation ? skeletonAnimation.SkeletonDataAsset : null;
        return skeletonDataAsset ? skeletonDataAsset.GetSkeletonData(false) : null;
    }

    public static ExposedList<Animation> GetAllAnimations(this SkeletonAnimation skeletonAnimation)
    {
        var skeletonData = skeletonAnimation ? skeletonAnimation.GetSkeletonData() : null;
        return skeletonData != null ? skeletonData.Animations : null;
    }

    public static IEnumerable<string> GetAllAnimationNames(this SkeletonAnimation skeletonAnimation)
    {
        // An extension method may be called on a null receiver, and GetAllAnimations returns null
        // in that case.
        var animations = skeletonAnimation.GetAllAnimations();
        // Select is lazy, so the names are read only when the result is enumerated.
        return animations != null ? animations.Select(t => t.Name) : null;
    }
}
