/*
 * Adds cream to finished, uncreamed creamable items, meaning cakes or ice creams. On a tap it
 * takes the selected item if the machine is empty and CanPut allows it, clears the selection and
 * calls StartWork. StartWork does not call the base version: it plays its own animation state,
 * sound and smoke. CompleteWork applies creamLayer to cakes and iceCreamLayer to anything else,
 * then shows the item again. Ice creams get their own drop silhouette instead of the base
 * highlight. In the tutorial, taps only work at step 20 and only when this machine is the target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CreamMachine : Machine, IDropHandler
{
    [SerializeField]private Vector3 pointerPosition;
    public CreamLayer creamLayer;
    public CreamLayer iceCreamLayer;
    public CreamableItem item;
    public Vector3 cakePosition;
    public Vector3 icePosition;
    public CreamType type;
    public SpriteRenderer silouetteIceCream;

    #region Interface

    public override Vector3 PointerPosition => pointerPosition;
    /// <summary>
    /// Reads the child, so it is only valid while the machine holds an item: cakes sit at
    /// cakePosition, everything else at icePosition.
    /// </summary>
    public override Vector3 ChildPosition
    {
        get
        {
            if (child.GetComponent<CreamableItem>().GetComponent<FoodItem>().type == FoodType.Cake)
                return cakePosition;
            else
                return icePosition;
        }
    }
    public override FoodType FoodType => FoodType.Cream;
    public override int FoodSpec => (int)type;

    public override bool CanPut(DragableItem item)
    {
        // The && short-circuits, so the two GetComponent<CreamableItem>() calls only run once
        // IsCreamable has confirmed that the component exists.
        return IsCreamable(item.gameObject) && 
            !item.gameObject.GetComponent<CreamableItem>().isCreamed && 
            item.gameObject.GetComponent<CreamableItem>().IsComplete;
    }

    #endregion

    #region AnimationAndLogic
    public override void StartWork()
    {
        item = child.GetComponent<CreamableItem>();
        child.EnableItem(false);
        // The animator state value is chosen by item type: 11 for a cake, 12 for anything else.
        if (item.GetComponent<FoodItem>().type == FoodType.Cake)
        {
            anim.SetInteger("animationState", 11);
        }
        else
        {
            anim.SetInteger("animationState", 12);
        }
        // The sound path is built from machineName, so each machine needs a matching clip.
        SoundManager.instance.PlaySound(string.Concat("sounds/game/machine_", machineName));

        if (smokePuffPlaced)
            smokePuffPlaced.Play(true);
    }

    public override void CompleteWork()
    {
        base.CompleteWork();
        
        if (item.GetComponent<FoodItem>().type == FoodType.Cake)
        {
            // The cake and ice-cream cream layers are separate assets, picked by the same type
            // check as StartWork.
            item.CreamItem(creamLayer);
        }
        else
        {
            item.CreamItem(iceCreamLayer);
        }

        child.EnableItem(true);
    }
    #endregion

    private bool IsCreamable(GameObject item)
    {
        return item.GetComponent<CreamableItem>();
    }

    public override void ShowDropZone(bool mode)
    {
        if(TapController.GetSelectedItem().GetComponent<IceCream>())
        {
            silouetteIceCream.gameObject.SetActive(mode);
        }
        else
        {
            base.ShowDropZone(mode);
        }
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!TutorialManager.tutorialMode || (TutorialManager.CurrentStep == 20 && TutorialManager.TutorialTarget == gameObject))
        {
            var item = TapController.GetSelectedItem();

            if (!hasChild && item != null && CanPut(item))
            {
                SetChild(item.GetComponent<DragableItem>());
            }

            // This runs whenever the machine holds a child, including one placed by an earlier
            // tap, so that tap also restarts StartWork.
            if (child != null)
            {
                ShowDropZone(false);
                TapController.SetSelectedItem(null);
                child.selected = false;
                child.GetComponent<FoodItem>().Select(false);
                StartWork();
            }

            // At step 20 the step is completed even when nothing was placed.
            if (TutorialManager.tutorialMode && TutorialManager.CurrentStep == 20)
                TutorialManager.CompleteStep();
        }
    }
}
