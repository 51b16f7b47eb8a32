/*
 * Base for foods that can take a cream layer: CreamItem instantiates the layer as a child and
 * marks the item creamed; CompareTo matches every item unless a subclass overrides it.
 */
using UnityEngine;

public class CreamableItem : FoodItem
{
	public bool isCreamed;

	public CreamLayer creamLayer;
	public Vector3 creamLayerPosition;

	public GameObject parentObject;

	public override bool CompareTo(FoodItem item) {
		return true;
	}

	public virtual void CreamItem(CreamLayer layer) {
		creamLayer = Instantiate(layer, transform);
		isCreamed = true;
	}



	public void SetItemParent(GameObject parent) {
		parentObject = parent;
	}
}
