/*
 * An intro step that shows a blinking tap-to-continue text and completes when any key or button is
 * held down, putting back the text's color and hiding it before raising StepCompleted.
 */
using System.Collections;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class TapIntroStep : MonoBehaviour, IntroController.IIntroStep
{
    [SerializeField]
    private TMP_Text _tapToCotinueText;

    /// <summary>
    /// Holds the color from before blinking changed its alpha; OnStepComplete puts it back.
    /// </summary>
    private Color _cashedColor;

    [SerializeField]
    [Range(0.5f, 5.0f)]
    private float _blinkDuration = 3.0f;

    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float _minAlpha = 0.5f;



    private TMP_Text Text { get { return _tapToCotinueText; } }

    string IntroController.IIntroStep.name { get { return this.name; } }

    public event System.Action StepCompleted;


    public void StartStep()
    {
        // Stopping earlier coroutines lets StartStep run again without two blinks or waits running
        // at once.
        StopAllCoroutines();
        if (Text)
        {
            Text.enabled = true;
            _cashedColor = Text.color;
            StartCoroutine(Blink(Text, _blinkDuration));
        }

        StartCoroutine(TapWaiter());
    }

    private void OnStepComplete()
    {
        StopAllCoroutines();
        if (Text)
        {
            Text.color = _cashedColor;
            Text.enabled = false;
        }

        if (StepCompleted != null)
        {
            StepCompleted();
        }
    }

    private IEnumerator TapWaiter()
    {
        while (!Input.anyKey)
        {
            yield return null;
        }

        OnStepComplete();
    }

    private IEnumerator Blink(TMP_Text target, float duration = 0.5f)
    {
        duration = duration <= 0f ? 0.5f : duration;
        Color from = target.color;
        Color to = from;
        to.a = _minAlpha;
        float passedTime = 0f;

        while (true)
        {
            while (passedTime > 2f * duration)
            {
                passedTime -= 2f * duration;
            }

            // Alpha follows a triangle wave: with a duration of 3, it is at the original color at
            // 3 s and at _minAlpha at 0 s and 6 s.
            float t = Mathf.Abs((passedTime - duration) / duration);
            target.color = Color.Lerp(from, to, t);

            yield return null;
            passedTime += Time.deltaTime;
        }
    }
}
