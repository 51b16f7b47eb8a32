/*
 * Fills an empty PopcornCup with this machine's popcorn type. StartWork caches the child's cup and
 * hides it before the base work begins. CompleteWork prepares it with the configured type and
 * sprite, then shows it. Only unprepared cups pass CanPut.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PopcornMachine : Machine
{
    public Vector3 position;
    public PopcornCup item;
    public PopcornType popcorn;
    public Sprite popcornTexture;

    public override bool CanPut(DragableItem item)
    {
        // Refuses anything that is not a PopcornCup and any cup that is already complete.
        return item.GetComponent<PopcornCup>() && !item.GetComponent<PopcornCup>().IsComplete;
    }

    #region Interface

    public override Vector3 ChildPosition => position;
    public override FoodType FoodType => FoodType.Popcorn;
    public override int FoodSpec => (int)popcorn;

    #endregion

    #region AnimationAndLogic

    public override void StartWork()
    {
        item = child.GetComponent<PopcornCup>();
        child.EnableItem(false);
        base.StartWork();
    }

    public override void CompleteWork()
    {
        base.CompleteWork();
        item.Prepare(popcorn, popcornTexture);
        child.EnableItem(true);
    }
    #endregion
}
