/*
 * Assembles a three-slot cake from dropped layers and compares finished cakes with orders.
 * BuildCake(CakeLayer) puts a cracker in the bottom or top slot and a jelly in the filling slot.
 * It restacks layers already placed through orderPositions, so the sprites stay drawn from bottom
 * to top. AutoReverse then swaps the two crackers when a cloud order wants them the other way
 * round. LayerCount and IsComplete are both derived from which slots are filled, and a complete
 * cake is passed to FoodOnSceneController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Three slots of a cake; a null slot means that layer has not been placed yet.
/// </summary>
[Serializable]
public class CakeLayers {
	public CakeLayer bottom;
	public CakeLayer filling;
	public CakeLayer top;
	/// <summary>
	/// Number of slots; IsComplete compares LayerCount against it.
	/// </summary>
	public static readonly int cakeLayersCount = 3;
	public CakeLayers() {
		bottom = null;
		filling = null;
		top = null;
	}

	public CakeLayers(CakeLayer bottom, CakeLayer filling, CakeLayer top) {
		this.bottom = bottom;
		this.filling = filling;
		this.top = top;
	}
}

public class Cake : CreamableItem
{
	public CakeLayers cakeLayers = new CakeLayers();
	private GameObject[] clouds;
	private List<GameObject> order;
	public GameObject[] layerSilouettes;
	public GameObject creamedCakeSilouette;
	/// <summary>
	/// Derived from the filled slots, so assignments through the setter are discarded.
	/// </summary>
	public override bool IsComplete {
		get {
			return LayerCount.Equals(CakeLayers.cakeLayersCount);
		}
		set {
		}
	}
	/// <summary>
	/// Maps a slot index to (sorting order, local position): slot 0 draws at order 16 at y 0, slot
	/// 2 at order 18 at y 0.4, so higher slots render above and over lower ones.
	/// </summary>
	private readonly List<KeyValuePair<int, Vector3>> orderPositions = new List<KeyValuePair<int, Vector3>>
	{
		new KeyValuePair<int, Vector3>(16, new Vector3(0, 0)),
		new KeyValuePair<int, Vector3>(17, new Vector3(0, 0.2f)),
		new KeyValuePair<int, Vector3>(18, new Vector3(0, 0.4f))
	};

	public int LayerCount
	{
		get
		{
			// Counts the non-null slots, so the value changes only when a slot is assigned or
			// cleared.
			var booleans = new[] { cakeLayers.filling != null,cakeLayers.bottom != null,cakeLayers.top != null};
			return booleans.Count(x => x);
		}
		private set { }
	}

	public override void CreamItem(CreamLayer layer) {
		base.CreamItem(layer);
		// The cream child created by the base class is moved to this cake's cream offset.
		creamLayer.transform.localPosition = creamLayerPosition;
	}

	/// <summary>
	/// Returns true only when the layer took a slot: a jelly is refused once a filling exists, and
	/// a cracker is refused once both crackers exist.
	/// </summary>
	public bool BuildCake(CakeLayer layer) {

		bool accepted = false;
		if (!IsComplete) {
			if (layer.layerType == CakeLayerType.Cracker) {
				if (cakeLayers.bottom == null) {
					if (cakeLayers.filling == null) {
						cakeLayers.bottom = SetLayer(layer, orderPositions[LayerCount].Value, orderPositions[LayerCount].Key, out accepted);
					} else {
						// A jelly placed first sits in slot 0; when the bottom cracker arrives
						// LayerCount is 1, so the jelly moves up to slot 1 (order 17, y 0.2) and
						// the cracker takes slot 0.
						cakeLayers.filling.GetComponent<SpriteRenderer>().sortingOrder = orderPositions[LayerCount].Key;
						cakeLayers.filling.transform.localPosition = orderPositions[LayerCount].Value;
						cakeLayers.bottom = SetLayer(layer, orderPositions[LayerCount - 1].Value, orderPositions[LayerCount - 1].Key, out accepted);
					}
				} else {
					// With a bottom in place a second cracker becomes the top at the next free
					// slot: slot 1 without a filling, slot 2 with one.
					if (cakeLayers.top == null) {
						cakeLayers.top = SetLayer(layer, orderPositions[LayerCount].Value, orderPositions[LayerCount].Key, out accepted);
					}
				}
			} else {
				if (cakeLayers.filling == null) {
					if (cakeLayers.top == null) {
						cakeLayers.filling = SetLayer(layer, orderPositions[LayerCount].Value, orderPositions[LayerCount].Key, out accepted);
					} else {
						// A top placed before any jelly sits in slot 1; the jelly's arrival lifts
						// the top to slot 2 and the jelly takes slot 1.
						cakeLayers.top.GetComponent<SpriteRenderer>().sortingOrder = orderPositions[LayerCount].Key;
						cakeLayers.top.transform.localPosition = orderPositions[LayerCount].Value;
						cakeLayers.filling = SetLayer(layer, orderPositions[LayerCount-1].Value, orderPositions[LayerCount-1].Key, out accepted);
					}
				} 
			}
			// Runs after every attempt on an incomplete cake, including attempts that were
			// refused.
			AutoReverse();
		}
		// Re-selects the cake so the highlighted silhouette follows the new layer count.
		if ((TapController.GetSelectedItem() != null && TapController.GetSelectedItem().Equals(GetComponent<DragableItem>()))) {
			Select(true);
			TapController.SetSelectedItem(GetComponent<DragableItem>());
		}
		// Runs on every call while the cake is complete, including calls that placed nothing.
		if (IsComplete) {
			FoodOnSceneController.AddFood(this);
		}
		return accepted;
	}

	/// <summary>
	/// Instantiates a copy of the prefab as a child, places it, fades it in over 0.25 s and shakes
	/// it by layer type; accepted is always set true.
	/// </summary>
	private CakeLayer SetLayer(CakeLayer layer, Vector3 pos, int order, out bool accepted) {
		accepted = true;
		var cakeLayer = Instantiate(layer, transform);
			cakeLayer.transform.localPosition = pos;
			cakeLayer.GetComponent<SpriteRenderer>().sortingOrder = order;
			cakeLayer.GetComponent<AnimationTypes>().Fade(0, 1, 0.25f, 0);
			LayerCount++;
			if (layer.layerType == CakeLayerType.Cracker) {
				cakeLayer.transform.DoShakeCracker();
			}
			else
			{
				cakeLayer.transform.DOShakeJelley();
			}
		return cakeLayer;
	}

	/// <summary>
	/// Builds a finished cake for display. Instantiate with a parent appends each copy as the last
	/// child, so if there are no earlier CakeLayer children, the loop gives bottom, filling and top
	/// slots 0, 1 and 2. cream is used only when creamed is true.
	/// </summary>
	public void BuildCake(CakeLayers cakeLayers, bool creamed, CreamLayer cream) {
		this.cakeLayers.bottom = Instantiate(cakeLayers.bottom, transform);
		this.cakeLayers.filling = Instantiate(cakeLayers.filling, transform);
		this.cakeLayers.top = Instantiate(cakeLayers.top, transform);
		var i = 0;
		foreach (Transform item in transform) {
			if (item.GetComponent<CakeLayer>()) {
				item.gameObject.transform.localPosition = orderPositions[i].Value;
				item.GetComponent<SpriteRenderer>().sortingOrder = orderPositions[i].Key;
				i++;
			}
		}
		isCreamed = creamed;
		if (isCreamed) {
			creamLayer = Instantiate(cream, transform);
			creamLayer.transform.localPosition = creamLayerPosition;
		}


	}
	/// <summary>
	/// Equal only when both cakes are complete, the layer names match slot by slot and the cream
	/// state matches; creamed cakes must also share the cream type.
	/// </summary>
	public override bool CompareTo(FoodItem item) {
		var cakeItem = item.GetComponent<Cake>();
		if (cakeItem && cakeItem.IsComplete && IsComplete
			&& cakeLayers.bottom.layerName == cakeItem.cakeLayers.bottom.layerName
			&& cakeLayers.filling.layerName == cakeItem.cakeLayers.filling.layerName
			&& cakeLayers.top.layerName == cakeItem.cakeLayers.top.layerName
			&& isCreamed == cakeItem.isCreamed) {
			if (isCreamed) {
				return cakeItem.creamLayer.type == creamLayer.type;
			} else {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Once both crackers are present, looks through every order in every "Clouds"-tagged object
	/// for a cake whose bottom and top names are this cake's top and bottom. It swaps the two
	/// crackers so this cake matches that order.
	/// </summary>
	private void AutoReverse() {
		if (cakeLayers.bottom && cakeLayers.top) {
			clouds = GameObject.FindGameObjectsWithTag("Clouds");
			foreach (GameObject cloud in clouds) {
				if (cloud.GetComponent<Cloud>()) {
					order = cloud.GetComponent<Cloud>().GetOrders();
				}
				if (order != null)
					foreach (GameObject cakeItem in order) {
						if (cakeItem.GetComponent<Cake>()) {
							var checkCake = cakeItem.GetComponent<Cake>();
							if (checkCake.cakeLayers.bottom.layerName == cakeLayers.top.layerName && checkCake.cakeLayers.top.layerName == cakeLayers.bottom.layerName) {
								// Stops scanning this cloud's order when the fillings differ or
								// both crackers share a name, since a swap would then not produce
								// the ordered cake.
								if ((cakeLayers.filling && checkCake.cakeLayers.filling.layerName != cakeLayers.filling.layerName)||cakeLayers.top.layerName == cakeLayers.bottom.layerName) {
									break;
								}
								(cakeLayers.bottom, cakeLayers.top) = (cakeLayers.top, cakeLayers.bottom);
								// After the swap the new top goes to slot 1 if there is no
								// filling, otherwise to slot 2, and the new bottom goes to slot 0.
								if (cakeLayers.filling == null) {
									cakeLayers.top.GetComponent<SpriteRenderer>().sortingOrder = orderPositions[1].Key;
									cakeLayers.top.transform.localPosition = orderPositions[1].Value;
									cakeLayers.bottom.GetComponent<SpriteRenderer>().sortingOrder = orderPositions[0].Key;
									cakeLayers.bottom.transform.localPosition = orderPositions[0].Value;
								} else {
									cakeLayers.top.GetComponent<SpriteRenderer>().sortingOrder = orderPositions[2].Key;
									cakeLayers.top.transform.localPosition = orderPositions[2].Value;
									cakeLayers.bottom.GetComponent<SpriteRenderer>().sortingOrder = orderPositions[0].Key;
									cakeLayers.bottom.transform.localPosition = orderPositions[0].Value;
								}
							}
						}
					}
			}
		}
	}

	/// <summary>
	/// Pulses the scale while selected. It shows the creamed silhouette for a creamed cake, or else
	/// only the silhouette for the current layer count.
	/// </summary>
	public override void Select(bool mode) {
		if (mode)
		{
			GetComponent<ScaleAnimation>().Scale(0.95f, 1.1f, 0.3f,true);
		}else
		{
			GetComponent<ScaleAnimation>().ScaleStop(0.3f);
		}
			if (creamLayer != null) {
			creamedCakeSilouette.SetActive(mode);
		} else {
			foreach (var item in layerSilouettes) {
				item.SetActive(false);
			}
			if (mode) {
				// Selecting an uncreamed cake needs at least one layer, because the index is
				// LayerCount - 1.
				layerSilouettes[LayerCount - 1].SetActive(mode);
			}
		}

	}
	/// <summary>
	/// True when the cakes are not equal but have the same filling and their crackers in swapped
	/// order.
	/// </summary>
	public bool IsOppositeTo(Cake cakeToCheck) {
		return !CompareTo(cakeToCheck)&& cakeLayers.filling.layerName == cakeToCheck.cakeLayers.filling.layerName && (cakeLayers.top.layerName == cakeToCheck.cakeLayers.bottom.layerName && cakeLayers.bottom.layerName == cakeToCheck.cakeLayers.top.layerName); 
	}
}
