/*
 * Builds cakes on the Table from taps on layer stacks rather than from dropped items: CanPut is
 * always false and OnDrop is empty. It subscribes to the static LayerStack.OnClicked event in
 * Start and unsubscribes in OnDestroy. On each click it makes sure the table holds a cake, applies
 * the tutorial gate, and asks the table's cake to accept the layer. A successful build plays a
 * sound and starts the stack's refill coroutine. A rejected one makes the stack play its missclick
 * shake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CakeBar : Machine
{
    [SerializeField] private Table table;
    
    // Start is called before the first frame update
    void Start()
    {
        SubscribeEvents();
    }

    #region Interface

    public override Vector3 ChildPosition => Vector3.zero;
    public override FoodType FoodType => FoodType.Cake;
    public override int FoodSpec => -1;

    public override bool CanPut(DragableItem item)
    {
        return false;
    }

    public override void OnDrop(PointerEventData eventData)
    {
        
    }

    #endregion

    private void LayerStack_OnClicked(CakeLayer obj, LayerStack reporter)
    {
        if (reporter != null)
        {
            // An empty table gets a fresh cake before the layer is applied, so table.cake is set
            // when TakeLayerFromStack reads it.
            if (!table.hasChild)
            {
                table.ResetCake();
            }

            // Outside the tutorial any layer is taken. In the tutorial only the layer expected at
            // the current step is accepted: waffle cracker at 1, green jelly at 2, 6 and 17,
            // chocolate cracker at 3, 16 and 18; other taps do nothing.
            if (!TutorialManager.tutorialMode)
            {
                TakeLayerFromStack(obj, reporter);
            }
            else if ((TutorialManager.CurrentStep == 1 && obj.layerType == CakeLayerType.Cracker && obj.GetComponent<Cracker>().Type == CrackerType.Waffle) ||
                ((TutorialManager.CurrentStep == 2 || TutorialManager.CurrentStep == 6 || TutorialManager.CurrentStep == 17) && obj.layerType == CakeLayerType.Jelly && obj.GetComponent<Jelly>().Type == JellyType.Green) ||
                ((TutorialManager.CurrentStep == 3 || TutorialManager.CurrentStep == 16 || TutorialManager.CurrentStep == 18) && obj.layerType == CakeLayerType.Cracker && obj.GetComponent<Cracker>().Type == CrackerType.Chocolate))
            {
                // The tutorial step is completed before the layer is taken, even if BuildCake then
                // rejects it.
                TutorialManager.CompleteStep();
                TakeLayerFromStack(obj, reporter);
            }           
        }
    }

    private void TakeLayerFromStack(CakeLayer obj, LayerStack reporter)
    {
        // BuildCake decides whether the layer fits. The stack only loses a layer when this returns
        // true.
        if (table.cake.BuildCake(obj))
        {
            if (obj.layerType == CakeLayerType.Jelly)
                SoundManager.instance.PlaySound("sounds/game/click_jelly");
            else
                SoundManager.instance.PlaySound("sounds/game/click_cake");

            // The coroutine runs on this component, so it stops if this machine is destroyed, even
            // though it animates the stack.
            StartCoroutine(reporter.CakeStackUpdate());
        }
        else
        {
            reporter.ShowMissclick();
        }
    }

    void OnDestroy()
    {
        UnsubscribeEvents();
    }

    private void SubscribeEvents()
    {
        LayerStack.OnClicked += LayerStack_OnClicked;
    }

    private void UnsubscribeEvents()
    {
        LayerStack.OnClicked -= LayerStack_OnClicked;
    }
}
