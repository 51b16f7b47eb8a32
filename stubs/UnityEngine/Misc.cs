// Stand-in for the Unity engine's attributes and small editor/rendering/profiling types (UnityEngine, UnityEngine.Rendering, Unity.Profiling, UnityEditor).
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The arguments of these attributes are discarded, whereas in Unity they set how the inspector
    /// draws the field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour { }
}

namespace Unity.Profiling
{
    public readonly struct ProfilerMarker { }
}

namespace UnityEditor
{
    public static class EditorApplication { }
}
