/*
 * Static registry of the food items in the scene; it hands out the items that match an order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class FoodOnSceneController
{
    private static List<FoodItem> FoodList
    {
        get
        {
            // Each read creates the list if needed and drops entries whose objects were destroyed,
            // since Unity compares those equal to null.
            if (foodList == null)
            {
                foodList = new List<FoodItem>();
            }
            foodList.RemoveAll(x => x == null);
            return foodList;
        }

        set
        {
            foodList = value;
        }
    }

    private static List<FoodItem> foodList;

    public static void AddFood(FoodItem foodItem)
    {
        if (!FoodList.Contains(foodItem))
        {
            FoodList.Add(foodItem);
        }
    }

    /// <summary>
    /// For each order entry, takes the first registered item that CompareTo matches and removes it,
    /// so two cake entries need two cakes. Unmatched entries are skipped, so the result can be
    /// shorter than the order.
    /// </summary>
    public static List<FoodItem> GetNeededFood(List<FoodItem> inputOrder)
    {
        List<FoodItem> resultFoodSet = new List<FoodItem>();

        foreach (FoodItem itemFromOrder in inputOrder)
        {
            FoodItem addedItem = null;

            foreach (FoodItem item in FoodList)
            {
                if (item.CompareTo(itemFromOrder))
                {
                    addedItem = item;

                    FoodList.Remove(addedItem);
                    break;
                }
            }

            if (addedItem != null)
            {
                resultFoodSet.Add(addedItem);
            }
        }

        return resultFoodSet;
    }
}
