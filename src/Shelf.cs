/*
 * Shows a draining stock of food items next to one or more machines. Each click on a target
 * machine, and each SetChild call, fades out the next item from the end of the list. When the last
 * one is gone, every item fades back in and the count restarts. Nothing can be put here: CanPut is
 * false and SetChild never stores the item. The handlers on the machines' OnClick are added in
 * Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Shelf : DropZone
{
    public GameObject prefab;
    private int count;

    public override bool CanPut(DragableItem item)
    {
        return false;
    }

    public override Vector3 ChildPosition => Vector3.zero;

    public List<GameObject> layers;
    public List<Machine> targetMachines;

    void Awake()
    {
        foreach (Transform child in transform)
        {
            // Only children with a FoodItem count as stock, so decorations under the shelf are
            // ignored.
            if (child.GetComponent<FoodItem>())
                layers.Add(child.gameObject);
        }
        
        // count is both the number of visible items and, after its decrement, the index of the
        // next item to hide.
        count = layers.Count;

        foreach (var machine in targetMachines)
        {
            machine.OnClick += Machine_OnClick;
        }
    }

    private void Machine_OnClick()
    {
        ShelfStackUpdate();
    }

    #region Interface
    /// <summary>
    /// A placed item is not kept as a child; placing something only consumes one item of stock.
    /// </summary>
    public override void SetChild(DragableItem item)
    {
        ShelfStackUpdate();
    }
    #endregion

    public void ShelfStackUpdate()
    {
        // Example with 3 items: the updates hide indices 2, 1 and 0. Reaching 0 refills all of
        // them and resets count to 3.
        count--;
        foreach (var item in layers[count].GetComponentsInChildren<AnimationTypes>())
        {
            item.Fade(item.GetComponent<SpriteRenderer>().color.a, 0f, 0.5f);
        }

        if (count == 0)
        {
            for (int i = 0; i < layers.Count; i++)
            {
                foreach (var item in layers[i].GetComponentsInChildren<AnimationTypes>())
                {
                    // Each sprite fades up to full opacity, starting from half its current alpha.
                    item.Fade(item.GetComponent<SpriteRenderer>().color.a / 2, 1f, 0.5f);
                }
            }
            count = layers.Count;
        }
    }

    private void OnDestroy()
    {
        foreach (var machine in targetMachines)
        {
            machine.OnClick -= Machine_OnClick;
        }
    }
}
