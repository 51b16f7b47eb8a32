/*
 * Drives one dialogue portrait by applying a state (visibility, pose, talking flag and text key)
 * to the sprite, speech cloud and text, either at once or between a fade out and a fade in. Init
 * must run first, because applying a state reads the pose table it builds. StringExtensions lets
 * the text step tell whether a text needs the money target filled in.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DialogueCharacter : MonoBehaviour
{
    public TMP_Text phrase;
    private CharacterState state;

    public Sprite poseHello;
    public Sprite poseLook;
    public Sprite poseMiss;
    public Sprite poseStand;

    public Image model;
    public GameObject textCloud;

    private Dictionary<PoseState, Sprite> poses;

    public void Init()
    {
        poses = new Dictionary<PoseState, Sprite>();
        poses.Add(PoseState.Hello, poseHello);
        poses.Add(PoseState.Look, poseLook);
        poses.Add(PoseState.Miss, poseMiss);
        poses.Add(PoseState.Stand, poseStand);
    }

    public void ShowPhrase(string text)
    {
        // Keeps the pose and visibility of the current state and only turns talking on with the
        // new text key.
        state.isTalking = true;
        state.phrase = text;
        UpdateState();
    }

    public void SetState(CharacterState characterState)
    {
        state = new CharacterState(characterState);
        UpdateState();
    }

    private void UpdateState()
    {
        gameObject.SetActive(state.isVisible);
        // A pose missing from the table built by Init makes this lookup throw
        // KeyNotFoundException.
        model.sprite = poses[state.pose];
        textCloud.SetActive(state.isTalking);
        if (state.isTalking)
        {
            // phrase holds a key that is resolved to text here; a text with {0} gets the final
            // money target filled in, so "Need {0}" with a target of 5000 becomes "Need 5000",
            // while a {1} throws FormatException because only one argument is passed.
            var t = XmlManager.GetText(state.phrase);
            if (t.HasPlaceholder())
            {
                phrase.text = string.Format(t, GlobalGameController.instance.GetFinalMoneyTarget());
            } else
            {
                phrase.text = t;
            }
            // The sound plays on every state applied while talking, not only on new phrases.
            SoundManager.instance.PlaySound("sounds/menu/window_appear", false, 1.5f);
        }
    }

    public void SetFadeState(CharacterState characterState)
    {
        // An invisible character is inactive, and the fade's coroutine needs it active.
        gameObject.SetActive(true);
        StartCoroutine(Fade(characterState));
    }

    /// <summary>
    /// The children get Fade with the first two arguments 1 then 0, a one-second wait, the new
    /// state, and then Fade with those arguments reversed.
    /// </summary>
    private IEnumerator Fade(CharacterState characterState)
    {
        foreach (var t in GetComponentsInChildren<AnimationTypes>())
        {
            t.Fade(1, 0f, 1f, 0f);
        }
        yield return new WaitForSeconds(1f);
        // If the new state is invisible, SetState deactivates the object, so the search below
        // finds no active children and no second fade runs.
        SetState(characterState);
        foreach (var t in GetComponentsInChildren<AnimationTypes>())
        {
            t.Fade(0, 1, 1f, 0f);
        }
        yield return null;
    }
}

public static class StringExtensions
{
    /// <summary>
    /// Проверяет наличие подстановки {0} в строку
    /// </summary> 
    /// <param name="s">Проверяемая строка</param> 
    /// <returns> Возвращает <c>True</c> если в строке есть плейсхолдер, иначе <c>False</c> </returns> 
    public static bool HasPlaceholder(this string s)
    {
        // The pattern is a brace, one or more digits and a brace, so "{0}" and "{12}" match while
        // "{x}" and "{}" do not.
        return System.Text.RegularExpressions.Regex.IsMatch(s, "{\\d+}");
    }
}
