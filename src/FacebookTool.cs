using Facebook.Unity;
using UnityEngine;
public class FacebookTool : MonoBehaviour
{
    // Unity method: Awake is called when the script instance is being loaded.
    private void Awake()
    {
        
        // Init must complete before ActivateApp is valid, hence the callback.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(() =>
            {
                if (FB.IsInitialized)
                {
                    // Signal an app activation App Event
                    FB.ActivateApp();
                }
                else
                {
                    Debug.LogError("Couldn't initialize");
                }
            });
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

}
