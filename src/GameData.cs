/*
 * Live game state with the starting values of a new profile: mood 0.5, day 1, a day time of 60,
 * only the cake food and the cake bar machine available, and empty upgrade, purchase and score
 * collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData
{
    public float mainMood;
    public AvailbleItems availbleItems;
    public bool[] houseUpgrades;
    public int minCostUpgrade;
    public int money;
    public int tip;
    public int days;
    public int cafeClass;
    public int qualification;
    public int dayTime;

    /// <summary>
    /// The constructor leaves these null. GameDataFile.CreateProfile and LoadData fill them, and
    /// SaveData needs them set.
    /// </summary>
    public List<bool> tutorialComplete;
    public List<bool> dialogueComplete;
    public List<ShopItemObject> lastBoughtAutomats;
    public List<ScoreInfo> Scores;
    public VolumeOptionsData volumeOptions;

    /// <summary>
    /// GameDataFile does not copy these per-day totals, so they are 0 after every load.
    /// </summary>
    public int dayTip;
    public int dayMoney;
    public int dayTotalCustomers;
    public int dayServedCustomers;
    public int dayAverageMood;

    public GameData()
    {
        mainMood = 0.5f;
        availbleItems = new AvailbleItems
        {
            food = new List<FoodType>() { FoodType.Cake },
            coffee = new List<CoffeeType>(),
            cream = new List<CreamType>(),
            iceCream = new List<IceCreamType>(),
            popcorn = new List<PopcornType>(),
            soda = new List<SodaType>(),
            machines = new List<MachineType>() { MachineType.CakeBar }
        };

        houseUpgrades = new bool[0];

        days = 1;
        dayTime = 60;

        lastBoughtAutomats = new List<ShopItemObject>();
        Scores = new List<ScoreInfo>();

        volumeOptions = new VolumeOptionsData();
    }
}
