/*
 * A static helper that finds the scene's LoadingBar by its tag and hands it either a real
 * asynchronous scene load or just a scene name. The static constructor clears the stored
 * previous-scene key before the first call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LoadingController {

		private static LoadingBar progressBar;
	    private static AsyncOperation loading;

        static LoadingController()
        {
            PlayerPrefs.SetString("PreviousScene", string.Empty);
        }

		private static void BaseLoad()
		{
			// This throws when no object tagged LoadingBar exists in the active scene, and
			// GlobalGameController.Load relies on that to fall back.
			progressBar = GameObject.FindWithTag("LoadingBar").GetComponent<LoadingBar>();
		}

		public static void LoadWithProgressBar(string sceneName)
		{
			BaseLoad ();
			loading = SceneManager.LoadSceneAsync(sceneName);
			try
			{
				progressBar.InitProgress(loading);
			}
            catch
			{
				throw new UnityException("NO LOADING BAR");
			}
		}

    public static void LoadWithProgressBarFake(string sceneName) {

        BaseLoad();


        progressBar.InitProgress(sceneName);
    }
}
