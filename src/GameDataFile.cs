/*
 * Stored profile form of GameData, plus a user name, an id and the game version. CreateProfile
 * builds a fresh GameData with every tutorial and dialogue flag false and saves it. SaveData
 * copies GameData into these fields, passes the data to AnalyticsManager, then hands this object
 * to UserProfileManager.SaveProfile. LoadData builds a new GameData from the fields.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GameDataFile
{
    public string userName;
    public int id;
    public float mainMood;
    public AvailbleItems items;
    public bool[] upgrades;
    public int minCost;
    public int money;
    public int tip;
    public int days;
    public int cafeClass;
    public int qualification;
    public int dayTime;

    public List<bool> tutorialComplete;
    public List<bool> dialogueComplete;
    public List<ShopItemObject> lastBoughtAutomats;

    public float gameVersion;

    public List<ScoreInfo> Scores;
    public VolumeOptionsData volumeOptions;

    public GameDataFile()
    {

    }

    public void CreateProfile(string userName, int id, int dialogueCount, int tutorialBlocksCount)
    {
        this.userName = userName;
        this.id = id;
        // Application.version must parse as one float under the invariant culture, such as 1.2; a
        // form like 1.2.3 throws FormatException.
        gameVersion = float.Parse(Application.version, CultureInfo.InvariantCulture.NumberFormat);

        GameData initData = new GameData()
        {
            dialogueComplete = new List<bool>(new bool[dialogueCount]),
            tutorialComplete = new List<bool>(new bool[tutorialBlocksCount]),
        };

        SaveData(initData);
    }

    /// <summary>
    /// Lists and the item struct are copied, so later play does not alter the saved values. The
    /// upgrades array is assigned by reference and stays shared. Every list in data must be
    /// non-null.
    /// </summary>
    public void SaveData(GameData data)
    {
        mainMood = data.mainMood;
        items = new AvailbleItems(data.availbleItems);
        upgrades = data.houseUpgrades;
        minCost = data.minCostUpgrade;
        money = data.money;
        tip = data.tip;
        days = data.days;
        cafeClass = data.cafeClass;
        qualification = data.qualification;
        dayTime = data.dayTime;
        tutorialComplete = new List<bool>(data.tutorialComplete);
        dialogueComplete = new List<bool>(data.dialogueComplete);
        lastBoughtAutomats = new List<ShopItemObject>(data.lastBoughtAutomats);

        volumeOptions = new VolumeOptionsData()
        {
            musicVolume = data.volumeOptions.musicVolume,
            soundVolume = data.volumeOptions.soundVolume
        };

        Scores = new List<ScoreInfo>(data.Scores);

        AnalyticsManager.SetData(data);

        // Runs last, so the profile is stored with every field already updated.
        UserProfileManager.SaveProfile(id, this);
    }

    public GameData LoadData()
    {
        // Fields not set here keep the GameData constructor values, so the day totals start at 0.
        GameData data = new GameData()
        {
            mainMood = mainMood,
            availbleItems = new AvailbleItems(items),
            houseUpgrades = upgrades,
            minCostUpgrade = minCost,
            money = money,
            tip = tip,
            days = days,
            cafeClass = cafeClass,
            qualification = qualification,
            dayTime = dayTime,
            tutorialComplete = new List<bool>(tutorialComplete),
            dialogueComplete = new List<bool>(dialogueComplete),
            lastBoughtAutomats = new List<ShopItemObject>(lastBoughtAutomats),
            Scores = new List<ScoreInfo>(Scores),
            volumeOptions = new VolumeOptionsData()
            {
                musicVolume = volumeOptions.musicVolume,
                soundVolume = volumeOptions.soundVolume
            }
        };

        return data;
    }
}
