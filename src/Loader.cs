/*
 * Spawns the persistent managers from the assigned prefabs when a scene starts, creating each one
 * only while its static instance is still null so that reloading this scene does not duplicate
 * them.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject globalGameController;
    public GameObject soundManager;
    public GameObject cheatsManager;
    public GameObject unityAds;


	public bool debug = false;

	private void Awake()
	{
        if (GlobalGameController.instance == null) {
            Instantiate(globalGameController);
        }
        
		if (SoundManager.instance == null) {
		  Instantiate(soundManager);
		}

        // The cheats object is created only when debug is set.
        if (debug) {
            Instantiate(cheatsManager);
        }

        if (UnityAds.instance == null) {
            Instantiate(unityAds);
        }
	}

	void LoadFirstScene () {
            GlobalGameController.instance.Load();
	}
}
