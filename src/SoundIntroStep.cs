/*
 * An intro step that plays a sound through SoundManager after an optional delay.
 */
using System.Collections;
using UnityEngine;


public class SoundIntroStep : MonoBehaviour, IntroController.IIntroStep
{
    [SerializeField]
    private string _soundPath;
    [SerializeField]
    private float _delay;
    [SerializeField]
    private bool _loop;
    [Range(0.0f, 5.0f)]
    [SerializeField]
    private float _fadeTime = 1.5f;


    string IntroController.IIntroStep.name { get { return this.name; } }

    public event System.Action StepCompleted;

    public void StartStep()
    {
        StartCoroutine(PlayWithDelay(_delay));

        // Completion is raised right after the coroutine starts, so the next step begins at once
        // while the sound still waits out its delay.
        if (StepCompleted != null)
        {
            StepCompleted();
        }
    }

    public IEnumerator PlayWithDelay(float delay)
    {
        // A delay of zero or less plays the sound in the same frame.
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        var sm = SoundManager.instance;
        if (sm && !string.IsNullOrEmpty(_soundPath))
        {
            sm.PlaySound(_soundPath, _loop, _fadeTime);
        }
    }
}
