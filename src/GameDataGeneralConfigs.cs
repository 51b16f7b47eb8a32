/*
 * ScriptableObject asset that holds game-wide settings: the ads switch, customers, the cash goal,
 * shop items, dialogues, tutorials and three numeric tables. Awake overwrites the cafe class
 * multiplier, order price multiplier and qualification lists with fixed values, so inspector edits
 * to those three lists are replaced whenever the asset's Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewGameDataConfigs", menuName = "Game Data Config")]
public class GameDataGeneralConfigs : ScriptableObject
{
    public bool adsEnabled;

    public List<CustomerObject> allCustomers;
    /// <summary>
    /// This default applies only until the asset stores its own value.
    /// </summary>
    public int totalCashToComplete = 10000;

    public List<float> cafeClassMultiplier;
    
    public List<float> cafeClassOrderPriceMultiplier;

    public List<int> qualifications;

    public List<ShopItemObject> shopItemObjects;
    
    public List<DialogueObject> dialogues;
    
    public List<TutorialBlock> tutorials;

    public float lastСompatibleGameVersion;

    private void Awake()
    {
        // All three tables hold 15 entries, so the same index lines up across them.
        cafeClassMultiplier = new List<float>()
        {
            1,
            1.2f,
            1.4f,
            1.5f,
            1.6f,
            1.8f,
            1.9f,
            2f,
            2.2f,
            2.3f,
            2.4f,
            2.6f,
            2.7f,
            2.8f,
            3f
        };

        cafeClassOrderPriceMultiplier = new List<float>()
        {
            1,
            1.07f,
            1.1f,
            1.13f,
            1.16f,
            1.19f,
            1.23f,
            1.27f,
            1.3f,
            1.33f,
            1.36f,
            1.4f,
            1.43f,
            1.46f,
            1.5f
        };

        // The thresholds rise from 0 in steps of 50 after the first two.
        qualifications = new List<int>()
        {
            0,
            10,
            100,
            150,
            200,
            250,
            300,
            350,
            400,
            450,
            500,
            550,
            600,
            650,
            700
        };
    }
}
