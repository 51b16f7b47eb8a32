// Stand-in for the Unity engine's scene manager and async operations (UnityEngine.SceneManagement, UnityEngine.AsyncOperation/ResourceRequest); only the members the game calls.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => EngineHost.s_ActiveScene;
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(EngineHost.SceneIndex(sceneName), null);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = EngineHost.SceneIndex(sceneName);
            if (index < 0) return null;
            var op = new AsyncOperation();
            op.m_Ready = () => EngineHost.RequestScene(index, op);
            return op;
        }
    }
}

namespace UnityEngine
{
    // Progress grows over a few frames; then the operation's work runs and it completes.
    public class AsyncOperation : YieldInstruction
    {
        const int Frames = 3;
        internal Action m_Ready;
        int m_Age;
        bool m_Started;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        /// <summary>
        /// This is a plain event, so a handler added after the operation has finished is never
        /// called, unlike Unity, which calls such a handler at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal AsyncOperation() => EngineHost.s_Async.Add(this);

        internal void Tick()
        {
            if (m_Started) return;
            m_Age++;
            progress = Math.Min(0.9f, m_Age * 0.9f / Frames);
            if (m_Age < Frames) return;
            m_Started = true;
            if (m_Ready != null) m_Ready(); else Finish();
        }
        internal virtual void Finish()
        {
            EngineHost.s_Async.Remove(this);
            progress = 1f;
            isDone = true;
            try { completed?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Func<Object> m_Load;
        public Object asset { get; private set; }
        internal override void Finish() { asset = m_Load(); base.Finish(); }
    }
}
