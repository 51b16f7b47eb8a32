/*
 * Shows scripted dialogues on two portraits. While no dialogue is open, Update polls the
 * registered show conditions each frame and opens each one that holds. Each mouse click then steps
 * through that dialogue's states; after the last one, completion is recorded and the scene buttons
 * come back. Static dialogues ignore clicks. Init must run before Update, and DialogueManager
 * supplies the conditions through SetShowCondition.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DialogueDisplay : MonoBehaviour
{
    public CharacterState stateLeftCharacter;
    public CharacterState stateRightCharacter;

    public DialogueCharacter characterLeft;
    public DialogueCharacter characterRight;

    public CharacterType characterTalking;
    private DialogueCharacter talkingCharacter;

    private DialogueObject currentDialogue;
    private int currentDialogueStep;
    private int dialogueSteps;

    //диалог идет всегда.
    private bool isStatic;

    private static readonly CharacterState defultState = new CharacterState()
    {
        pose = PoseState.Stand,
        phrase = string.Empty,
        isTalking = false,
        isVisible = true
    };

    /// <summary>
    /// Maps a dialogue id to the test that opens it; the tests run only while no dialogue is open.
    /// </summary>
    private Dictionary<int, Func<bool>> showDialogueConditions = new Dictionary<int, Func<bool>>();

    /// <summary>
    /// События начала и конца диалога. 
    /// В первую очередь для триггеров в интерфейсе. 
    /// Чтобы не тригерились пока диалог идет.
    /// </summary>
    public static event Action OnDialogueComplete;
    /// <summary>
    /// Both events are static, so subscribers hear them from every display.
    /// </summary>
    public static event Action OnDialogueStart;

    public void Init()
    {
        // Clearing the dialogue and the static flag makes Update go back to polling conditions.
        currentDialogue = null;
        isStatic = false;
        characterLeft.Init();
        characterRight.Init();
        characterLeft.SetState(stateLeftCharacter);
        characterRight.SetState(stateRightCharacter);
        // Any characterTalking value other than Left selects the right character.
        if (characterTalking == CharacterType.Left)
        {
            talkingCharacter = characterLeft;
            return;
        }
        talkingCharacter = characterRight;
    }

    public void ShowDialogue(int id)
    {
        // GetDialogue returns null for an unknown id, which makes the next line throw.
        currentDialogue = DialogueManager.GetDialogue(id);
        currentDialogueStep = 0;
        dialogueSteps = currentDialogue.dialogueStates.Count;
        SetCharactersState(currentDialogue.dialogueStates[currentDialogueStep]);
        // A static dialogue leaves the scene's buttons enabled, since clicks never close it.
        if (!isStatic)
        {
            GlobalGameController.instance.EnableButtonsOnScene(false);
        }            
    }

    private void Update()
    {
        // DialogueObject is a Unity object, so this test is false both for null and for a
        // destroyed asset.
        if (currentDialogue)
        {
            if (Input.GetMouseButtonDown(0) && !isStatic)
            {
                currentDialogueStep++;
                if (currentDialogueStep < dialogueSteps)
                {
                    SetCharactersState(currentDialogue.dialogueStates[currentDialogueStep]);
                } else
                {
                    // Completion is stored in the shared flag list under the dialogue's id, except
                    // for 24.
                    if (currentDialogue.id != 24)
                        DialogueManager.dialogueComplete[currentDialogue.id] = true;
                    currentDialogue = null;
                    GlobalGameController.instance.EnableButtonsOnScene(true);
                    OnDialogueComplete?.Invoke();
                    isStatic = false;
                }
            }
        } else
        {
            // Every condition that holds in one frame calls ShowDialogue, so when several hold,
            // the last one iterated stays open. A static dialogue is never closed by clicks and
            // stays open until Init runs.
            foreach (var condition in showDialogueConditions)
            {
                if (condition.Value.Invoke())
                {
                    // Dialogues 2, 28 and 24 are shown in static mode, where taps do not advance
                    // them; 2 and 28 are marked complete as soon as they appear. Any other
                    // dialogue leaves static mode.
                    if (condition.Key == 24)
                    {
                        isStatic = true;
                    } else if (condition.Key == 2 || condition.Key == 28)
                    {
                        // SetStatic raises OnDialogueComplete here, before OnDialogueStart is
                        // raised below.
                        SetStatic(condition.Key);
                    } else
                    {
                        isStatic = false;
                    }
                    ShowDialogue(condition.Key);
                    OnDialogueStart?.Invoke();
                }    
            }
        }
    }

    private void SetCharactersState(DialogueState state)
    {
        characterLeft.SetState(state.characterLeft);
        characterRight.SetState(state.characteRight);
    }

    /// <summary>
    /// Выводит основной диалог
    /// </summary>
    /// <param name="node">Если строка пустая, отображает студент не разговаривает, 
    /// иначе выводит строку. Строка обычно приходит из реактивного диалога</param>
    public void ShowDefaultDialogue(string node)
    {
        // A non-empty node keeps the talking character's pose and shows that text key. Null or
        // empty resets the character to the standing, visible, silent default.
        if (!string.IsNullOrEmpty(node))
        {
            talkingCharacter.ShowPhrase(node);
        }
        else
        {
            talkingCharacter.SetState(defultState);
        }
    }

    public void SetStatic(int id)
    {
        isStatic = true;
        DialogueManager.dialogueComplete[id] = true;
        OnDialogueComplete?.Invoke();
    }

    public void SetShowCondition(Func<bool> expression, int dialogue)
    {
        try
        {
            // Add throws on a repeated id and the empty catch drops that call, so the first
            // expression registered for an id stays.
            showDialogueConditions.Add(dialogue, expression);
        } catch {}
    }

    public void SetShowCondition(Dictionary<int, Func<bool>> conditions)
    {
        // Replaces every condition registered so far with a copy of the given table.
        showDialogueConditions = new Dictionary<int, Func<bool>>(conditions);
    }
}
