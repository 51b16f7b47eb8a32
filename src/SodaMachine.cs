/*
 * Fills an unprepared Soda with this machine's soda type. StartWork caches the child's Soda and
 * hides it before the base work. CompleteWork prepares it with the configured type and sprite,
 * then shows it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SodaMachine : Machine
{
    public Vector3 position;
    public Soda item;
    public SodaType soda;
    public Sprite sodaTexture;

    public override bool CanPut(DragableItem item)
    {
        // Only a Soda component with IsComplete false is accepted.
        return item.GetComponent<Soda>() && !item.GetComponent<Soda>().IsComplete;
    }

    #region Interface

    public override Vector3 ChildPosition => position;
    public override FoodType FoodType => FoodType.Soda;
    public override int FoodSpec => (int)soda;

    #endregion

    #region AnimationAndLogic

    public override void StartWork()
    {
        item = child.GetComponent<Soda>();
        child.EnableItem(false);
        base.StartWork();
    }

    public override void CompleteWork()
    {
        base.CompleteWork();
        item.Prepare(soda, sodaTexture);
        child.EnableItem(true);
    }
    #endregion
}
