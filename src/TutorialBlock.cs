/*
 * Serializable group of tutorial steps, stored as one entry in a list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TutorialBlock
{
    public List<TutorialStepObject> tutorialSteps;
}
