/*
 * Bundles the values passed when setting up one customer: its data, items, mood, cost multiplier,
 * booster food and two flags.
 */
using DG.Tweening;
using UnityEngine;

public struct CustomerInitParams
{
	public CustomerObject customerInfo;
	public AvailbleItems items;
	public float mood;
	public float costMultiplier;
	public FoodToBoost boosterFood;
	public bool noMood;
	public bool isTutorialCustomer;
}
