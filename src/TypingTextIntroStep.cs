/*
 * An intro step that types each text in its list in turn, word by word, with a looping pencil
 * sound, and raises StepCompleted after the last one. StartStep resets an enumerator over the
 * list, and each WordsTyper run calls NextTextTyping when it ends. NextTextTyping either starts
 * the next text or disposes the enumerator, stops the sound and signals completion. A key press
 * ends the word-by-word typing of the current text, which then appears in full after the usual
 * pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TMPro;

using UnityEngine;

public class TypingTextIntroStep : MonoBehaviour, IntroController.IIntroStep
{
    public const string SOUND = "sounds/menu/pencil";

    [SerializeField]
    private List<TMP_Text> _tmProTexts;

    [SerializeField]
    [Range(0.001f, 0.5f)]
    private float _delayBetweenCharsSec = 0.01f;

    [SerializeField]
    [Range(0f, 1f)]
    private float _delayAfterTyping = 0.5f;


    private IEnumerator<TMP_Text> _textsEnumerator;
    private bool _tapped = false;


    string IntroController.IIntroStep.name { get { return this.name; } }

    public List<TMP_Text> Texts
    {
        get
        {
            if (_tmProTexts == null)
            {
                _tmProTexts = new List<TMP_Text>();
            }
            return _tmProTexts;
        }
    }

    public float DelayBetweenCharsSec
    {
        get { return _delayBetweenCharsSec; }
    }

    public float DelayAfterTypingSec
    {
        get { return _delayAfterTyping; }
    }


    public event Action StepCompleted;

    public void StartStep()
    {
        StopAllCoroutines();
        _textsEnumerator = Texts.GetEnumerator();
        NextTextTyping();
    }

    private void NextTextTyping()
    {
        if (_textsEnumerator.MoveNext())
        {

            StartCoroutine(WordsTyper(_textsEnumerator.Current));
            
            // PlaySound is called again, with looping on, for every text.
            SoundManager.instance.PlaySound(SOUND, true, 0.5f);
        }
        else
        {
            if (_textsEnumerator != null)
            {
                _textsEnumerator.Dispose();
                _textsEnumerator = null;
            }

            // The sound stops before the next step starts, whether or not anyone subscribes.
            SoundManager.instance.StopSound(SOUND, 0.0f);
            if (StepCompleted != null)
            {
                StepCompleted();
            }
        }
    }

    /// <summary>
    /// Stops the looping sound if the step is disabled partway through typing.
    /// </summary>
    private void OnDisable()
    {
        SoundManager.instance.StopSound(SOUND, 0.0f);
    }

    private IEnumerator WordsTyper(TMP_Text tmProText) 
    {
        if (tmProText)
        {
            _tapped = false;
            IEnumerator tapWaiter = TapWaiter(false);
            StartCoroutine(tapWaiter);

            string cashedText = tmProText ? tmProText.text : string.Empty;
            Color cashedColor = tmProText.color;
            // The text stays transparent for the frame the auto-sizer needs, then auto-sizing is
            // switched off at the size it chose, so the growing text cannot change size while it
            // is typed.
            tmProText.color = new Color(0f, 0f, 0f, 0f);
            tmProText.gameObject.SetActive(true);
            tmProText.enabled = true;
            if(tmProText.enableAutoSizing)
            {
                //resize plugin needs a moment for resizing
                yield return null;
                float cashedFontSize = tmProText.fontSize;
                tmProText.enableAutoSizing = false;
                tmProText.fontSize = cashedFontSize;
            }
            tmProText.color = cashedColor;
            
            tmProText.text = string.Empty;

            int count = cashedText.Length;
            int i = 0;
            while(i < count)
            {
                if(_tapped)
                {
                    break;
                }

                // Each pass extends the shown prefix to the end of the next word and the
                // separators after it; for "Hi, you" the first pass shows "Hi, " and waits four
                // characters' delay, 0.04 s at the default 0.01.
                int startInd = i;
                //letters
                while (i < count && Char.IsLetterOrDigit(cashedText[i]))
                {
                    ++i;
                }
                //not letters
                while (i < count && !Char.IsLetterOrDigit(cashedText[i]))
                {
                    ++i;
                }

                tmProText.text = cashedText.Substring(0, i);
                float delay = DelayBetweenCharsSec * (i - startInd);
                yield return new WaitForSeconds(delay > 0f ? delay : 0f);
                ++i;
            }

            if (DelayAfterTypingSec > 0f)
            {
                yield return new WaitForSeconds(DelayAfterTypingSec);
            }

            StopCoroutine(tapWaiter);
            tmProText.text = cashedText;
        }
        

        // A null entry comes straight here, so it is passed over.
        NextTextTyping();
    }

    private IEnumerator TapWaiter(bool completeStepAfterTap)
    {
        while (!_tapped)
        {
            yield return null;
            // The key state is read only after the first yield, so a key pressed in the frame the
            // text starts is not counted; anyKeyDown reacts to new presses, not held keys.
            _tapped = Input.anyKeyDown;
        }
    }
}
