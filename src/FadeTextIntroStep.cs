/*
 * Fades the alpha of each assigned text between two set values when the intro controller starts
 * this step, then optionally disables it. StartStep runs one FadeOut coroutine per live text, and
 * each raises StepCompleted when done, so the event fires once per text.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class FadeTextIntroStep : MonoBehaviour, IntroController.IIntroStep
{
    #region Public Fields
    [SerializeField, Range(0, 1)]
    private float _fromAlpha;
    [SerializeField]
    private bool _disableTextAfterFade;
    [SerializeField]
    private List<TMP_Text> _tmProTexts;
    [SerializeField, Range(0, 5)]
    private float _fadeDuration = 0.5f;
    [SerializeField, Range(0, 1)]
    private float _toAlpha = 1f;
    #endregion

    #region Public Properties
    public System.Collections.Generic.IEnumerable<TMP_Text> Texts
    {
        // A null list becomes empty, so StartStep starts nothing and StepCompleted is never
        // raised.
        get => _tmProTexts ?? (_tmProTexts = new List<TMP_Text>());
    }
    #endregion

    #region Public Events
    public event System.Action StepCompleted;
    #endregion

    #region IntroController.IIntroStep
    string IntroController.IIntroStep.name => name;

    public void StartStep()
    {
        foreach (var item in Texts)
        {
            if (item)
                StartCoroutine(FadeOut(item, _fadeDuration));
        }
    }
    #endregion

    #region Private Methods
    private IEnumerator FadeOut(TMP_Text target, float duration = 0.5f)
    {
        target.enabled = true;
        var fromColor = target.color;
        fromColor.a = _fromAlpha;
        var toColor = target.color;
        toColor.a = _toAlpha;
        target.color = fromColor;
        var passedTime = 0f;
        // A zero duration skips the loop; otherwise Color.Lerp clamps an overshooting last
        // fraction, and the exact end colour is set after the loop.
        while (passedTime < duration)
        {
            yield return null;
            passedTime += Time.deltaTime;
            target.color = Color.Lerp(fromColor, toColor, passedTime / duration);
        }
        target.color = toColor;
        target.enabled = !_disableTextAfterFade;
        StepCompleted?.Invoke();
    }
    #endregion
}
