/*
 * Serializable pair of character states, one for each dialogue side.
 */
using System;

using UnityEngine;

[Serializable]
public struct DialogueState
{
    public CharacterState characterLeft;
    public CharacterState characteRight;
}
