/*
 * Serializable value type describing a character's visibility, pose, talking flag and phrase; the
 * constructor copies each of the four fields from another state.
 */
using System;
using Unity.Profiling;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public struct CharacterState
{
    public bool isVisible;
    public PoseState pose;
    public bool isTalking;
    public string phrase;

    public CharacterState(CharacterState state)
    {
        isVisible = state.isVisible;
        pose = state.pose;
        isTalking = state.isTalking;
        phrase = state.phrase;
    }   
}
