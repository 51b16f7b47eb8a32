/*
 * Checks Firebase's native dependencies when the component wakes and, once they report available,
 * subscribes to Cloud Messaging events for the registration token and incoming messages; both
 * handlers only log what they receive.
 */
using Firebase;
using Firebase.Messaging;
using UnityEngine;

public class FirebaseNotificationController : MonoBehaviour
{

    private void Awake()
    {
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            // Result throws if the check task faulted, so a fault is logged here instead.
            if (task.IsFaulted)
            {
                Debug.LogError(task.Exception);
                return;
            }
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                Debug.Log("Firebase Success : ");
                // Subscribing only after the check succeeds keeps messaging untouched when
                // Firebase cannot run; any other status is logged below.
                FirebaseMessaging.TokenReceived += OnTokenReceived;
                FirebaseMessaging.MessageReceived += OnMessageReceived;
            }
            else
            {
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }

    // Start is called before the first frame update
    void Start()
    {

    }

  
    private void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
    }

    /// <summary>
    /// Only the sender of each message is logged; the payload is not read.
    /// </summary>
    private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
    }
}
