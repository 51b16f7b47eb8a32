/*
 * An inspector-authored asset that holds the sprites and prefabs for foods, toppings, cream layers
 * and mood icons, and builds typed lookup dictionaries from them. Init must run before any
 * dictionary is read, because the dictionaries are assigned only there. Each map stores the
 * serialized field values under an enum key.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu (fileName = "NewResourceConfig", menuName = "Resource Config")]
public class ResourceConfig : ScriptableObject
{
	[Header("UI")]
	[SerializeField] public Sprite blackCoffeeSprite;
    [SerializeField] public Sprite milkCoffeeSprite;
    [SerializeField] public Sprite pinkIceCreamSprite;
    [SerializeField] public Sprite whiteIceCreamSprite;
    [SerializeField] public Sprite chocolateIceCreamSprite;
    [SerializeField] public Sprite sodaCoke;
    [SerializeField] public Sprite sodaSprite;
    [SerializeField] public Sprite sodaFanta;
    /// <summary>
    /// The popcorn sprites feed popCornResources in Init, keyed by PopcornType.
    /// </summary>
    [SerializeField] public Sprite cornYellow;
    [SerializeField] public Sprite cornPink;
    [SerializeField] public Sprite candyfloss;
    [SerializeField] public Sprite moodAngry;
    [SerializeField] public Sprite moodNormal;
    [SerializeField] public Sprite moodPerfect;

	[Header("Feeds")]
	[SerializeField] public Coffee cofeePrefab;
	[SerializeField] public IceCream iceCreamPrefab;
	[SerializeField] public Cake cakePrefab;
	[SerializeField] public Soda sodaPrefab;
	[SerializeField] public PopcornCup cornPrefab;
	[SerializeField] public Candyfloss candyflossPrefab;

	[Header("Toppings")]
	[SerializeField] public Cracker waffleCrackerPrefab;
	[SerializeField] public Cracker chocolateCrackerPrefab;
	[SerializeField] public Cracker fancyCrackerPrefab;
	[SerializeField] public Jelly greenJellyPrefab;
	[SerializeField] public Jelly pinkJellyPrefab;
	[SerializeField] public Jelly redJellyPrefab;

    [Header("CreamLayers")]
    [SerializeField] public List<CreamLayer> iceCreamLayersPrefabs;
    [SerializeField] public List<CreamLayer> cakeCreamLayersPrefabs;

    /// <summary>
    /// Unity does not serialize Dictionary fields, so this header has no effect in the inspector
    /// and these fields stay null until Init runs.
    /// </summary>
    [Header("Dict Collections")]
	public Dictionary<FoodType, FoodItem> prefabs;
	public Dictionary<FoodType, List<CreamLayer>> creamPrefabs;
	public Dictionary<JellyType, Jelly> jellyPrefabs;
	public Dictionary<CrackerType, Cracker> crackerPrefabs;

    public Dictionary<CoffeeType, Sprite> coffeResources;
    public Dictionary<IceCreamType, Sprite> iceCreamResources;
    public Dictionary<SodaType, Sprite> sodaResources;
    public Dictionary<PopcornType, Sprite> popCornResources;
    public Dictionary<CandyflossType, Sprite> candyflossResources;
    public Dictionary<MoodType, Sprite> moodResources;

    /// <summary>
    /// Each map is rebuilt from a new dictionary, so calling Init again replaces the earlier maps
    /// instead of throwing on duplicate keys.
    /// </summary>
    public void Init() {
		// Every food prefab type here is stored as a FoodItem value, so each of them must derive
		// from FoodItem.
		prefabs = new Dictionary<FoodType, FoodItem>();
		prefabs.Add(FoodType.Cake, cakePrefab);
		prefabs.Add(FoodType.IceCream, iceCreamPrefab);
		prefabs.Add(FoodType.Coffee, cofeePrefab);
		prefabs.Add(FoodType.Soda, sodaPrefab);
		prefabs.Add(FoodType.Popcorn, cornPrefab);
		prefabs.Add(FoodType.Candyfloss, candyflossPrefab);


		// Only Cake and IceCream get cream layer lists, so indexing creamPrefabs with any other
		// FoodType throws KeyNotFoundException.
		creamPrefabs = new Dictionary<FoodType, List<CreamLayer>>();
		creamPrefabs.Add(FoodType.Cake, cakeCreamLayersPrefabs);
		creamPrefabs.Add(FoodType.IceCream, iceCreamLayersPrefabs);

        coffeResources = new Dictionary<CoffeeType, Sprite>();
        coffeResources.Add(CoffeeType.BlackCofee, blackCoffeeSprite);
        coffeResources.Add(CoffeeType.MilkCofee, milkCoffeeSprite);

        iceCreamResources = new Dictionary<IceCreamType, Sprite>();
        iceCreamResources.Add(IceCreamType.Chocolate, chocolateIceCreamSprite);
        iceCreamResources.Add(IceCreamType.Pink, pinkIceCreamSprite);
        iceCreamResources.Add(IceCreamType.White, whiteIceCreamSprite);

        sodaResources = new Dictionary<SodaType, Sprite>();
        sodaResources.Add(SodaType.Coke, sodaCoke);
        sodaResources.Add(SodaType.Fanta, sodaFanta);
        sodaResources.Add(SodaType.Sprite, sodaSprite);

        popCornResources = new Dictionary<PopcornType, Sprite>();
        popCornResources.Add(PopcornType.Pink, cornPink);
        popCornResources.Add(PopcornType.Yellow, cornYellow);

        // Candyfloss has a single flavour, so its map holds one entry.
        candyflossResources = new Dictionary<CandyflossType, Sprite>();
        candyflossResources.Add(CandyflossType.Pink, candyfloss);

        // The icon names differ from their keys: Good maps to moodNormal and Excellent maps to
        // moodPerfect.
        moodResources = new Dictionary<MoodType, Sprite>();
        moodResources.Add(MoodType.Bad, moodAngry);
        moodResources.Add(MoodType.Good, moodNormal);
        moodResources.Add(MoodType.Excellent, moodPerfect);

        // These collection initializers build the same kind of map as the Add calls above, and a
        // repeated key in either form throws ArgumentException.
        jellyPrefabs =  new Dictionary<JellyType, Jelly>() { { JellyType.Green, greenJellyPrefab }, { JellyType.Pink, pinkJellyPrefab }, { JellyType.Red, redJellyPrefab } };
        crackerPrefabs =  new Dictionary<CrackerType, Cracker>() { { CrackerType.Chocolate, chocolateCrackerPrefab }, { CrackerType.Fancy, fancyCrackerPrefab }, { CrackerType.Waffle, waffleCrackerPrefab } };
    }
}
