/*
 * Fills an unfinished IceCream with this machine's flavour. StartWork caches the child's IceCream
 * and hides it before the base work starts. CompleteWork prepares it with the configured type and
 * texture, then shows it again. CanPut rejects anything that is not an unprepared ice cream.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IceCreamMachine : Machine
{
    public Vector3 iceCreamPosition;
    public IceCream item;
    public IceCreamType iceCreamType;
    public Sprite iceCreamTexture;

    public override bool CanPut(DragableItem item)
    {
        // Requires an IceCream component with IsComplete false, so prepared ice creams are
        // refused.
        return item.GetComponent<IceCream>() && !item.GetComponent<IceCream>().IsComplete;
    }

    #region Interface

    public override Vector3 ChildPosition => iceCreamPosition;
    public override FoodType FoodType => FoodType.IceCream;
    public override int FoodSpec => (int)iceCreamType;

    #endregion

    #region AnimationAndLogic

    public override void StartWork()
    {
        item = child.GetComponent<IceCream>();
        child.EnableItem(false);
        base.StartWork();
    }

    public override void CompleteWork()
    {
        base.CompleteWork();
        item.Prepare(iceCreamType, iceCreamTexture);
        child.EnableItem(true);
    }
    #endregion
}
