/*
 * Produces candyfloss itself instead of accepting items: CanPut is always false and OnDrop is
 * empty. StartWork instantiates a hidden candyfloss and makes it the machine's child. CompleteWork
 * shows it and prepares it with the configured texture. The handler for the StickStack.OnClicked
 * subscription does nothing; it is subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CandyflossMachine : Machine
{
    public Vector3 position;
    public Candyfloss prefab;
    public Sprite candyflossTexture;
    public CandyflossType type;

    private Candyfloss item;

    void Awake()
    {
        StickStack.OnClicked += StickStack_OnClicked;
    }

    #region Interface

    public override void OnDrop(PointerEventData eventData)
    {
        
    }

    public override Vector3 ChildPosition => position;
    public override FoodType FoodType => FoodType.Candyfloss;
    public override int FoodSpec => (int)type;

    private void StickStack_OnClicked(StickStack reporter)
    {
        
    }

    public override bool CanPut(DragableItem item)
    {
        return false;
    }

    #endregion

    #region AnimationAndLogic
    public override void StartWork()
    {
        base.StartWork();
        // A new instance is created on every StartWork and parented under the machine.
        item = Instantiate(prefab, transform);
        item.gameObject.SetActive(false);
        SetChild(item.GetComponent<DragableItem>());
    }

    public override void CompleteWork()
    {
        base.CompleteWork();
        item.gameObject.SetActive(true);
        item.Prepare(candyflossTexture);
    }
    #endregion

    public void OnDestroy()
    {
        StickStack.OnClicked -= StickStack_OnClicked;
    }
}
