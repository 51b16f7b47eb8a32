/*
 * Groups the available food, cream, coffee, ice cream, soda, popcorn and machine types into one
 * serializable value. The copy constructor builds a new list for each field, so a copy shares no
 * list with its source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct AvailbleItems
{
    public List<FoodType> food;
    public List<CreamType> cream;
    public List<CoffeeType> coffee;
    public List<IceCreamType> iceCream;
    public List<SodaType> soda;
    public List<PopcornType> popcorn;
    public List<MachineType> machines;

    /// <summary>
    /// All seven source lists must be non-null, because building a List from null throws
    /// ArgumentNullException.
    /// </summary>
    public AvailbleItems(AvailbleItems items)
    {
        food = new List<FoodType>(items.food);
        cream = new List<CreamType>(items.cream);
        coffee = new List<CoffeeType>(items.coffee);
        iceCream = new List<IceCreamType>(items.iceCream);
        soda = new List<SodaType>(items.soda);
        popcorn = new List<PopcornType>(items.popcorn);
        machines = new List<MachineType>(items.machines);
    }
}
