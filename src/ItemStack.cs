/*
 * Drop zone that refuses every drop and keeps one ice cream in place. When its child leaves,
 * ChangeParent clears it here, and the next Update instantiates the prefab and seats it at
 * iceCreamPosition.
 */
using UnityEngine;

public class ItemStack : DropZone
{
    public GameObject iceCreamPrefab;
    public Vector3 iceCreamPosition;
    public IceCream iceCream;

    public override bool CanPut(DragableItem item) { return false; }

    public override Vector3 ChildPosition { get => iceCreamPosition; }
    public void ResetItem()
    {
        // create new ice cream
        iceCream = Instantiate(iceCreamPrefab).GetComponent<IceCream>();

        // dress properties
        SetChild(iceCream.GetComponent<DragableItem>());
    }

    private void Update()
    {
        if (child == null)
        {
            ResetItem();
        }
    }
}
