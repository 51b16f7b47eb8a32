using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The base class for every window: it tracks the open state and hides itself while a dialogue
/// runs.
/// </summary>
public abstract class WindowUI : MonoBehaviour, IWindowUI
{
    public bool IsOpened { get; private set; }

    /// <summary>
    /// Only an opened window can close; subclasses add further conditions.
    /// </summary>
    public virtual bool CanClose => IsOpened;

    public event Action WindowClosed;

    /// <summary>
    /// The dialogue handlers are added on every open and removed in CloseWindow, so the two calls
    /// must stay paired.
    /// </summary>
    public virtual void OpenWindow()
    {
        IsOpened = true;
        gameObject.SetActive(true);

        //Скрытие переднего плана во время диалога
        DialogueDisplay.OnDialogueStart += HideOnDialogueStart; // после открытия и до начала диалога
        DialogueDisplay.OnDialogueComplete += ShowOnDialogueComplete; // после окончания диалога
    }

    public virtual void CloseWindow()
    {
        if (IsOpened)
        {
            IsOpened = false;
            gameObject.SetActive(false);
            // WindowClosed fires only on a real open-to-closed change, so the manager does not pop
            // its history twice.
            WindowClosed?.Invoke();
        }

        //Скрытие переднего плана во время диалога
        DialogueDisplay.OnDialogueStart -= HideOnDialogueStart; // после открытия и до начала диалога
        DialogueDisplay.OnDialogueComplete -= ShowOnDialogueComplete; // после окончания диалога
    }

    public virtual void HideWindow(bool mode) { }

    private void HideOnDialogueStart()
    {
        HideWindow(true);
    }

    private void ShowOnDialogueComplete()
    {
        HideWindow(false);
    }
}
