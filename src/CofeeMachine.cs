/*
 * Fills an unfinished Coffee item with this machine's coffee kind. StartWork caches the child's
 * Coffee and hides the child before the base work begins. CompleteWork prepares it with the
 * configured type and sprite and shows it again. A tap at tutorial step 11 completes that step
 * after the base click handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CofeeMachine : Machine
{
    public Vector3 position;
    public Coffee item;
    public CoffeeType coffee;
    public Sprite cofeeTexture;

    public override bool CanPut(DragableItem item)
    {
        // Accepts only items that have a Coffee component and are not yet prepared, so a finished
        // coffee cannot be refilled.
        return item.GetComponent<Coffee>() && !item.GetComponent<Coffee>().IsComplete;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        if (TutorialManager.tutorialMode && TutorialManager.CurrentStep == 11)
            TutorialManager.CompleteStep();
    }

    #region Interface

    public override Vector3 ChildPosition => position;
    public override FoodType FoodType => FoodType.Coffee;
    public override int FoodSpec => (int) coffee;

    #endregion

    #region AnimationAndLogic

    public override void StartWork()
    {
        item = child.GetComponent<Coffee>();
        child.EnableItem(false);
        base.StartWork();
    }

    public override void CompleteWork()
    {
        base.CompleteWork();
        item.Prepare(coffee, cofeeTexture);
        child.EnableItem(true);
    }
    #endregion
}
