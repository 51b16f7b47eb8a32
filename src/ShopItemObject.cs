/*
 * A shop entry that sets a price, a required mastery level, the machine it grants, and a food
 * whose indexType is cast to that food's type enum.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "NewShopItem", menuName = "Shop Item")]
public class ShopItemObject : ScriptableObject {
    public string itemName;
    public Sprite sprite;
	public FoodType food;
	public int indexType;

	public MachineType machineType;
	public int price;
	public int masteryLevel;
    public string description;
}
