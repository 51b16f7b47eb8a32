/*
 * Drives one filled Image from 0 to 1, and both paths end on a full bar. Given an AsyncOperation,
 * it mirrors the operation's progress each frame until the operation is done. Given a scene name,
 * it fills over _fakeDuration seconds of scaled time and then loads that scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fills its image with the progress of a scene load, or with a short fake progress before a load.
/// </summary>
public class LoadingBar : MonoBehaviour
{
    [SerializeField]
    private Image _fill;
    [SerializeField]
    private float _fakeDuration = 1f;

    public void InitProgress(AsyncOperation operation)
    {
        StartCoroutine(ShowProgress(operation));
    }

    public void InitProgress(string sceneName)
    {
        StartCoroutine(ShowFakeProgress(sceneName));
    }

    private IEnumerator ShowProgress(AsyncOperation operation)
    {
        while (!operation.isDone)
        {
            _fill.fillAmount = operation.progress;
            yield return null;
        }
        _fill.fillAmount = 1f;
    }

    private IEnumerator ShowFakeProgress(string sceneName)
    {
        // If _fakeDuration is 0 or less, the loop never runs, so nothing is divided and the scene
        // loads on the first frame.
        for (float passed = 0f; passed < _fakeDuration; passed += Time.deltaTime)
        {
            _fill.fillAmount = passed / _fakeDuration;
            yield return null;
        }
        _fill.fillAmount = 1f;
        SceneManager.LoadScene(sceneName);
    }
}
