/*
 * Holds the cake being built from layer stacks. Items cannot be put or dropped here: CanPut is
 * false and OnDrop is empty. ResetCake instantiates a new cake from cakePrefab, records it in cake
 * and makes it the child. A tap runs the base handling, then clears the global selection and
 * deselects the cake if one is present.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Table : DropZone
{
    public GameObject cakePrefab;
    public Cake cake;

    #region Interface

    /// <summary>
    /// Where the cake sits relative to the table.
    /// </summary>
    public override Vector3 ChildPosition => cakePosition;
    [SerializeField] public Vector3 cakePosition;

    public override void OnDrop(PointerEventData eventData)
    {
        
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        if (child != null)
        {
            TapController.SetSelectedItem(null);
            child.selected = false;
            child.GetComponent<FoodItem>().Select(false);
        }
    }

    public override bool CanPut(DragableItem item)
    {
        return false;
    }


    #endregion

    public void ResetCake()
    {
        // The new cake is not parented on instantiation; SetChild attaches it.
        cake = Instantiate(cakePrefab).GetComponent<Cake>();
        SetChild(cake.GetComponent<DragableItem>());
    }
}
