/*
 * Editor-made dialogue asset holding its id and the ordered character states it steps through.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDialogue", menuName = "Dialogue")]
public class DialogueObject : ScriptableObject
{
    public int id;
    public List<DialogueState> dialogueStates;
}
