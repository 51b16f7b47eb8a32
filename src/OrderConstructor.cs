/*
 * Creates customer orders as display items parented to the cloud and returns each order's price.
 * Init filters the customer's preference lists by available items. GetOrder then picks a variant
 * from those lists through GetItem, or takes it from a boost, instantiates the prefab, prepares it
 * with the matching sprite and calls cloud.AddOrder. Cakes and ice creams may get cream on a coin
 * flip, which adds the cream price; once any order has rolled cream, later orders skip the roll.
 * GetTutorialOrder builds fixed orders for some tutorial steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrderConstructor : MonoBehaviour
{
	public Prices prices;
	public ResourceConfig resourceConfig;
	public Cloud cloud;
	public List<JellyPreference> jellyPreferences;
	public List<CrackerPreference> crackerPreferences;
	public List<CreamPreference> creamPreferences;
	public List<CoffeePreference> coffeePreferences;
	public List<IceCreamPreference> iceCreamPreferences;
	public List<SodaPreference> sodaPreferences;
	public List<PopcornPreference> popcornPreferences;

	private bool hasAlreadySomethingWithCream = false;

	/// <summary>
	/// Must run before GetOrder. Jelly and cracker lists come unfiltered from the Customer
	/// component's info; the others come from info, filtered by availble.
	/// </summary>
	public void Init(CustomerObject info,AvailbleItems availble) {
		

		resourceConfig.Init();
		prices.Init();
		jellyPreferences = GetComponent<Customer>().info.jellyPreferences;
		crackerPreferences = GetComponent<Customer>().info.crackerPreferences;
		creamPreferences = BalanceProbability(info.creamPreferences,availble.cream);
		coffeePreferences = BalanceProbability(info.coffeePreferences,availble.coffee);
		iceCreamPreferences = BalanceProbability(info.iceCreamPreferences,availble.iceCream);
		sodaPreferences = BalanceProbability(info.sodaPreferences,availble.soda);
		popcornPreferences = BalanceProbability(info.popcornPreferences,availble.popcorn);

	}

	public int GetTutorialOrder() {
		var foodPrice = 0;
		prices.Init();
		switch (TutorialManager.CurrentStep) {
			case 1:
				var cake = Instantiate(resourceConfig.prefabs[FoodType.Cake], cloud.transform);
				CreamLayer creamPre = null;
				bool isCreamed = false;
				cake.GetComponent<Cake>().BuildCake(new CakeLayers(resourceConfig.crackerPrefabs[CrackerType.Waffle]
					, resourceConfig.jellyPrefabs[JellyType.Green]
					, resourceConfig.crackerPrefabs[CrackerType.Chocolate]), isCreamed,creamPre);
				foodPrice = prices.foodPrices[FoodType.Cake];
				cloud.AddOrder(cake.transform);
				break;
			case 10:
				var coffee = Instantiate(resourceConfig.prefabs[FoodType.Coffee], cloud.transform);
				coffee.GetComponent<Coffee>().Prepare(type:CoffeeType.BlackCofee, newTexture: resourceConfig.coffeResources[CoffeeType.BlackCofee]);
				cloud.AddOrder(coffee.transform);
				foodPrice = prices.foodPrices[FoodType.Coffee];
				break;
			case 16:
				var creamedCake = Instantiate(resourceConfig.prefabs[FoodType.Cake], cloud.transform);
				// Picks the cake cream whose integer type equals the tutorial target machine's
				// FoodSpec; Find returns null when none matches.
				var tutorialCream = resourceConfig.cakeCreamLayersPrefabs.Find(x => (int)x.Type == TutorialManager.TutorialTarget.GetComponent<Machine>().FoodSpec);
				creamedCake.GetComponent<Cake>().BuildCake(new CakeLayers(resourceConfig.crackerPrefabs[CrackerType.Chocolate]
					, resourceConfig.jellyPrefabs[JellyType.Green]
					, resourceConfig.crackerPrefabs[CrackerType.Chocolate]), true, tutorialCream);
				foodPrice = prices.foodPrices[FoodType.Cake];
				cloud.AddOrder(creamedCake.transform);
				break;
		}

		// Steps other than 1, 10 and 16 return 0 and add no order.
		return foodPrice;
	}
	/// <summary>
	/// Rerolls until the Customer accepts the cake. Each rejected attempt's cake is destroyed, and
	/// if no combination is accepted the recursion never ends.
	/// </summary>
	private FoodItem TryBuildCake(bool isCreamed,CreamLayer creamPrefab) {
		var cake = Instantiate(resourceConfig.prefabs[FoodType.Cake], cloud.transform);
		// The bottom and top crackers are rolled separately, so they may match or differ.
		cake.GetComponent<Cake>().BuildCake(new CakeLayers(resourceConfig.crackerPrefabs[GetItem<CrackerType, CrackerPreference>(crackerPreferences)]
			, resourceConfig.jellyPrefabs[GetItem<JellyType, JellyPreference>(jellyPreferences)]
			, resourceConfig.crackerPrefabs[GetItem<CrackerType, CrackerPreference>(crackerPreferences)]), isCreamed, creamPrefab);
		if (!GetComponent<Customer>().CanAddCake(cake.GetComponent<Cake>())) {
			Destroy(cake.gameObject);
			return TryBuildCake(isCreamed, creamPrefab);
		}
		return cake;
	}


	/// <summary>
	/// The boost fixes the variant, so no preference roll happens; Cake has no case here and, like
	/// any unlisted type, returns 0 with no order added.
	/// </summary>
	public int GetOrder(FoodToBoost foodBoost) {
		FoodType foodType = foodBoost.food;
		var foodPrice = 0;
		switch (foodType) {
			case FoodType.Coffee:
				var resultCoffee = Prepare<CoffeeType, Coffee>(foodType, (CoffeeType)foodBoost.type, resourceConfig.coffeResources);
				cloud.AddOrder(resultCoffee.transform);
				foodPrice = prices.foodPrices[FoodType.Coffee];
				return foodPrice;

			case FoodType.IceCream:
				var resultIceCream = Prepare<IceCreamType, IceCream>(foodType, (IceCreamType)foodBoost.type, resourceConfig.iceCreamResources);
				foodPrice += prices.foodPrices[FoodType.IceCream];
				if (creamPreferences.Count > 0) {
					// Random.Range(0, 2) returns 0 or 1, giving a one-in-two chance of cream.
					var hasCream = (!hasAlreadySomethingWithCream) ? (UnityEngine.Random.Range(0, 2) == 1) : false;
					if (hasCream == true) {
						hasAlreadySomethingWithCream = true;
					}
					CreamLayer cream = null;
					if (hasCream == true) {
						var creamType = GetItem<CreamType, CreamPreference>(creamPreferences);
						cream = resourceConfig.iceCreamLayersPrefabs.Find(x => x.Type == creamType);
						// A rolled None has no layer, so the ice cream stays plain and costs no cream.
						if (creamType != CreamType.None) {
							resultIceCream.GetComponent<IceCream>().CreamItem(cream);
							foodPrice += prices.creamPrices[CreamLayerType.IceCream];
						}
					}

				}
				cloud.AddOrder(resultIceCream.transform);
				return foodPrice;
			
			case FoodType.Soda:
				var resultSoda = Prepare<SodaType, Soda>(foodType, (SodaType)foodBoost.type, resourceConfig.sodaResources);
				foodPrice = prices.foodPrices[foodType];
				cloud.AddOrder(resultSoda.transform);
				return foodPrice;
			case FoodType.Popcorn:
				var resultPopcorn = Prepare<PopcornType, PopcornCup>(foodType, (PopcornType)foodBoost.type, resourceConfig.popCornResources);
				foodPrice = prices.foodPrices[foodType];
				cloud.AddOrder(resultPopcorn.transform);
				return foodPrice;

			case FoodType.Candyfloss:
				var resultCandyfloss = Instantiate(resourceConfig.prefabs[foodType], cloud.transform);
				// Candyfloss is always pink, whatever the boost's type.
				resultCandyfloss.GetComponent<Candyfloss>().Prepare(resourceConfig.candyflossResources[CandyflossType.Pink]);
				foodPrice = prices.foodPrices[foodType];
				cloud.AddOrder(resultCandyfloss.transform);
				return foodPrice;
			default:
				return foodPrice;
		}
	}

	/// <summary>
	/// Rolls the variant from the filtered preferences and returns the base price plus any cream
	/// price.
	/// </summary>
	public int GetOrder(FoodType food) {
		var foodPrice = 0;
		switch (food) {
			case FoodType.Cake:
				CreamType cream = CreamType.None;
				CreamLayer creamPre = null;
				bool isCreamed = false;
				if (creamPreferences.Count > 0) {
					isCreamed = (!hasAlreadySomethingWithCream) ? (UnityEngine.Random.Range(0, 2) == 1) : false;
					if (isCreamed == true) {
						hasAlreadySomethingWithCream = true;
					}
					if (isCreamed == true) {
						cream = GetItem<CreamType, CreamPreference>(creamPreferences);
						if (cream != CreamType.None) {
							creamPre = resourceConfig.cakeCreamLayersPrefabs.Find(x => x.Type == cream);
							foodPrice += prices.creamPrices[CreamLayerType.Cake];
						} else {
							// A rolled None leaves the cake plain, but
							// hasAlreadySomethingWithCream stays set, so later orders still get no
							// cream.
							isCreamed = false;
						}
					}
				}
				// TryBuildCake repeats until the Customer accepts the cake.
				var cake = TryBuildCake(isCreamed,creamPre);
				foodPrice += prices.foodPrices[FoodType.Cake];
				cloud.AddOrder(cake.transform);
				return foodPrice;

			case FoodType.Coffee:
				var resultCoffee = Prepare<CoffeeType, CoffeePreference, Coffee>(food, coffeePreferences, resourceConfig.coffeResources);
				cloud.AddOrder(resultCoffee.transform);
				foodPrice = prices.foodPrices[FoodType.Coffee];
				return foodPrice;

			case FoodType.IceCream:
				var resultIceCream = Prepare<IceCreamType, IceCreamPreference, IceCream>(food, iceCreamPreferences, resourceConfig.iceCreamResources);
				foodPrice += prices.foodPrices[FoodType.IceCream];
				if (creamPreferences.Count > 0) {
					var hasCream = (!hasAlreadySomethingWithCream)?(UnityEngine.Random.Range(0, 2) == 1):false; 
					if (hasCream == true) {
						hasAlreadySomethingWithCream = true;
					}
					CreamLayer creamPrefab = null;
					if (hasCream == true) {
						var creamType = GetItem<CreamType, CreamPreference>(creamPreferences);
						creamPrefab = resourceConfig.iceCreamLayersPrefabs.Find(x => x.Type == creamType);
						// A rolled None has no layer, so the ice cream stays plain and costs no cream.
						if (creamType != CreamType.None) {
							resultIceCream.GetComponent<IceCream>().CreamItem(creamPrefab);
							foodPrice += prices.creamPrices[CreamLayerType.IceCream];
						}
					}

				}
				cloud.AddOrder(resultIceCream.transform);
				return foodPrice;

			case FoodType.Soda:
				var resultSoda = Prepare<SodaType, SodaPreference, Soda>(food, sodaPreferences, resourceConfig.sodaResources);
				foodPrice = prices.foodPrices[food];
				cloud.AddOrder(resultSoda.transform);
				return foodPrice;
			case FoodType.Popcorn:
				var resultPopcorn = Prepare<PopcornType, PopcornPreference, PopcornCup>(food, popcornPreferences, resourceConfig.popCornResources);
				foodPrice = prices.foodPrices[food];
				cloud.AddOrder(resultPopcorn.transform);
				return foodPrice;

			case FoodType.Candyfloss:
				var resultCandyfloss = Instantiate(resourceConfig.prefabs[food], cloud.transform);
				resultCandyfloss.GetComponent<Candyfloss>().Prepare(resourceConfig.candyflossResources[CandyflossType.Pink]);
				foodPrice = prices.foodPrices[food];
				cloud.AddOrder(resultCandyfloss.transform);
				return foodPrice;
			default:
				return foodPrice;
		}
	}


	/// <summary>
	/// Instantiates the food's prefab under the cloud, rolls a variant and passes it with its
	/// sprite to ICookable.Prepare; resources must contain every variant that can be rolled.
	/// </summary>
	public FoodItem Prepare<Ttype,Tstruct,Tfood>(FoodType foodType, List<Tstruct> probability, Dictionary<Ttype,Sprite> resources)
		where Tstruct : IProbability<Ttype>
		where Tfood : ICookable<Ttype>
		{
		var foodPrefab = resourceConfig.prefabs[foodType];
		var result = Instantiate(foodPrefab, cloud.transform);
		var type = GetItem<Ttype, Tstruct>(probability);
		result.GetComponent<Tfood>().Prepare(type, resources[type]);
		return result;
	}
	/// <summary>
	/// Same as above, but with a variant given by the caller instead of rolled.
	/// </summary>
	public FoodItem Prepare<Ttype, Tfood>(FoodType food, Ttype type, Dictionary<Ttype, Sprite> resources)
		where Tfood : ICookable<Ttype>
	{
		var foodPrefab = resourceConfig.prefabs[food];
		var result = Instantiate(foodPrefab, cloud.transform);
		result.GetComponent<Tfood>().Prepare(type, resources[type]);
		return result;
	}

	/// <summary>
	/// If any entry has Probability 100, the first such entry wins every time. Otherwise, when Find
	/// yields null, an entry is chosen uniformly, because the int Range excludes Count; this path
	/// needs a non-empty list.
	/// </summary>
	public T GetItem<T,Titem>(List<Titem> probabilities) where Titem : IProbability<T> {
		var target = UnityEngine.Random.Range(0,probabilities.Count);
		var defaultType = probabilities.Find(x => x.Probability == 100);
		if (Equals(defaultType, null)) {
			return probabilities[target].Type;
		}
		return defaultType.Type;
	}
	/// <summary>
	/// Keeps, in their original order, the entries whose Type is available; a null availible gives
	/// an empty list, which makes the cream checks skip cream.
	/// </summary>
	public List<T> BalanceProbability<T,Titem>(List<T> data, List<Titem> availible) where T : IProbability<Titem> {
		var result = new List<T>();
		if (availible != null) {
			var beginningProb = 0f;
			foreach (var item in data) {
				if (availible.Contains(item.Type)) {
					result.Add(item);
					beginningProb += item.Probability;
				}

			}
		}
		return result;
	}
}
