/*
 * Holds the static state for tapping and dragging food items. Init stores the customer zone and
 * resource config, snapshots the DropZones in the scene and subscribes to customer arrivals and
 * departures. Selecting an item highlights the drop zones that accept it, and each customer change
 * redoes that highlight because the needed items change. Clear removes the event handlers;
 * GameController calls it when it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TapController
{
    /*
     * This code makes decisions about actions the soft has to take depending on what user does.
     * There are two main things user can do: select objects by tapping on them and drag and drop objects.
     * Code decides what actions to take after object selection or dropping.
     */

    private static DragableItem selectedItem;

    //just for not to calculate it in Runtime
    public static List<DropZone> dropZones;

    /// <summary>
    /// Used to ask whether a waiting customer needs the selected item, which decides whether the
    /// bin is offered.
    /// </summary>
    private static CustomerZone zone;

    private static ResourceConfig resourceConfig;

    /// <summary>
    /// Several machines map to one food type. A machine type not listed here makes GetFoodComponent
    /// throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<MachineType, FoodType> machineFoodCombination = new Dictionary<MachineType, FoodType>
    {
        {MachineType.CoffeeMachineBlack,FoodType.Coffee },
        {MachineType.CoffeeMachineMilk,FoodType.Coffee },
        { MachineType.CandyflossMachine,FoodType.Candyfloss},
        { MachineType.CreamMachineChocolate,FoodType.Cake},
        { MachineType.CreamMachinePink,FoodType.Cake},
        { MachineType.CreamMachineYellow,FoodType.Cake},
        { MachineType.FantaMachineCoke,FoodType.Soda},
        { MachineType.SodaMachineCoke,FoodType.Soda},
        { MachineType.SpriteMachineCoke,FoodType.Soda},
        { MachineType.IceCreamMachineChocolate,FoodType.IceCream},
        { MachineType.IceCreamMachinePink,FoodType.IceCream},
        { MachineType.IceCreamMachineWhite,FoodType.IceCream},
        { MachineType.PopcornMachineYellow,FoodType.Popcorn},
        { MachineType.PopcornPink,FoodType.Popcorn},

    };

    /// <summary>
    /// Static fields outlive scenes, so the drop zones are gathered again and any previous
    /// selection is cleared.
    /// </summary>
    public static void Init(CustomerZone customerZone, ResourceConfig config)
    {
        zone = customerZone;
        dropZones = new List<DropZone>(GameObject.FindObjectsOfType<DropZone>());
        CustomerZone.OnCustomerCame += CustomerZone_OnCustomerCame;
        CustomerZone.OnCustomerLeft += CustomerZone_OnCustomerLeft;
        resourceConfig = config;
        SetSelectedItem(null);
    }

    private static void CustomerZone_OnCustomerLeft()
    {
        ResetDropZones();
    }

    private static void CustomerZone_OnCustomerCame(CustomerZone reporter)
    {
        ResetDropZones();
    }

    /// <summary>
    /// Hiding and then showing again recomputes the highlighted zones for the current selection.
    /// </summary>
    private static void ResetDropZones()
    {
        if (selectedItem != null)
        {
            ShowAvailibleDropZones(false, selectedItem);
            ShowAvailibleDropZones(true, selectedItem);
        }
    }

    public static DragableItem GetSelectedItem()
    {
        return selectedItem;
    }

    //choose selected item and show availble dropzones
    public static void SetSelectedItem(DragableItem item)
    {
        // Only complete items, or cakes in any state, can be selected. Any other incomplete item
        // is ignored and the current selection stays.
        if (item != null && (item.GetComponent<FoodItem>().IsComplete || (!item.GetComponent<FoodItem>().IsComplete && item.GetComponent<FoodItem>().type == FoodType.Cake)))
        {
            if (selectedItem != null)
            {
                ShowAvailibleDropZones(false, selectedItem);
            }
            item.selected = true;
            selectedItem = item;
            ShowAvailibleDropZones(true, item);

        }
        else if (item == null)
        {
            if (selectedItem != null)
            {
                ShowAvailibleDropZones(false, selectedItem);
            }
            selectedItem = item;
        }
    }

    //shows zones where it is possible to put selected item
    public static void ShowAvailibleDropZones(bool mode, DragableItem item)
    {
        var availible = GetAvailibleDropZones(item);

        // The bin is always hidden first, then removed if another zone accepts the item or a
        // customer needs it, so it is shown only as the last option.
        availible.Find(x => x.GetComponent<Bin>()).ShowDropZone(false);

        if (availible.Count>1 || zone.ItemIsNeeded(item.GetComponent<FoodItem>()))
        {
            availible.Remove(availible.Find(x => x.GetComponent<Bin>()));
        }

        foreach (var i in availible)
        {
            // In tutorial mode, only the tutorial target and the bin are toggled.
            if (!TutorialManager.tutorialMode || i.gameObject == TutorialManager.TutorialTarget || i.GetComponent<Bin>())
                i.ShowDropZone(mode);
        }
    }

    private static List<DropZone> GetAvailibleDropZones(DragableItem item)
    {
        var availible = new List<DropZone>();

        foreach (var i in dropZones)
        {
            // A zone that already holds a child is skipped even if it accepts the item.
            if (i.CanPut(item) && !i.hasChild)
            {
                availible.Add(i);
            }
        }

        return availible;
    }

    //shows at ones all dropzones
    public static void ShowAvailibleDropZones(bool mode)
    {
        foreach (var i in dropZones)
        {
            i.ShowDropZone(mode);
        }
    }

    public static void Clear()
    {
        CustomerZone.OnCustomerCame -= CustomerZone_OnCustomerCame;
        CustomerZone.OnCustomerLeft -= CustomerZone_OnCustomerLeft;
    }

    public static FoodItem GetFoodComponent(MachineType type)
    {
        // Maps the machine to its food type, then looks up that food's prefab.
        return resourceConfig.prefabs[machineFoodCombination[type]];
    }
}
