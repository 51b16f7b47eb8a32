// Stand-in for the Firebase plug-in (Firebase, Firebase.Messaging); only the members the game calls. Dependencies
// are always available; there is no messaging server, so no token or message ever arrives.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        public static SyncTask<DependencyStatus> CheckAndFixDependenciesAsync() => new SyncTask<DependencyStatus>(DependencyStatus.Available);
    }

    // A finished task whose ContinueWith runs the continuation at once on the calling thread (the engine is single-threaded).
    public sealed class SyncTask<T> : Task<T>
    {
        internal SyncTask(T result) : base(() => result) { RunSynchronously(); }

        public new Task ContinueWith(Action<Task<T>> continuationAction)
        {
            continuationAction(this);
            return CompletedTask;
        }
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseMessage
    {
        public string From { get; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }
}
