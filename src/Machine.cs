/*
 * Turns a drop zone into a tappable machine that produces food. A tap is handled when the tutorial
 * is off or at tutorial step 11. If the machine holds no item, it creates one for its machine
 * type, then hides the item and plays the working smoke, animation and sound. CompleteWork then
 * shows the item again, registers it with the scene's food controller and sets the finished
 * animation state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class Machine : DropZone
{
    public Animator anim;
    public string machineName;
    
    public MachineType machineType;
    public ParticleSystem smokePuffPlaced;

    public delegate void Action();
    // Событие, к которому можно подписаться и вызывать его
    public event Action OnClick;
    public event Action OnWorkComplete;
    
    public abstract FoodType FoodType { get; }
    public abstract int FoodSpec { get; }


    public void Awake()
    {
        // Replaces any Animator assigned in the inspector with the one on this object; StartWork
        // and CompleteWork depend on it.
        anim = GetComponent<Animator>();
    }
    
    /// <summary>
    /// Dropping onto a machine is deliberately ignored.
    /// </summary>
    public override void OnDrop(PointerEventData eventData)
    {

    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (!TutorialManager.tutorialMode || TutorialManager.CurrentStep == 11)
        {
            if (!hasChild)
            {
                FoodItem component = TapController.GetFoodComponent(machineType);
                FoodItem food = Instantiate(component, transform);
                SetChild(food.GetComponent<DragableItem>());
            }
            // Runs for both a freshly created item and one already held.
            if (child != null)
            {
                OnClick?.Invoke();
                child.selected = false;
                child.GetComponent<FoodItem>().Select(false);
                StartWork();
            }
        }
    }

    public virtual void StartWork()
    {
        if(smokePuffPlaced)
        {
            smokePuffPlaced.Play();
        }
        if (child)
        {
            child.gameObject.SetActive(false);
        }
        // State 1 means working; CompleteWork sets 2.
        anim.SetInteger("animationState", 1);
        SoundManager.instance.PlaySound("sounds/game/machine_" + machineName, false, 1.5f);
    }

    public virtual void CompleteWork()
    {
        // Subscribers run before the item is shown again and registered.
        OnWorkComplete?.Invoke();
        if (child)
        {
            child.gameObject.SetActive(true);
            FoodOnSceneController.AddFood(child.GetComponent<FoodItem>());
        }
        anim.SetInteger("animationState", 2);
    }

    public override void SetChild(DragableItem item)
    {
        base.SetChild(item);
        // Clearing the child resets this object's DropZone animation state to 0.
        if (child == null)
        {
            GetComponent<DropZone>().ChangeAnimateState(0);
        }
    }
}
