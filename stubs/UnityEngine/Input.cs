// Stand-in for the Unity engine's input (UnityEngine.Input, KeyCode); set by EngineHost.Press/Tap for one frame.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKey => EngineHost.s_AnyKey;
        public static bool anyKeyDown => EngineHost.s_AnyKey;
        public static bool GetKeyDown(KeyCode key) => EngineHost.s_Keys.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && EngineHost.s_Taps.Count > 0;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button);
    }
}
