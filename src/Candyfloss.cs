/*
 * Candyfloss becomes complete on its first Prepare call, which swaps the child's sprite and sets
 * the type to Pink. Later calls return false. CompareTo accepts any completed candyfloss.
 */
using UnityEngine;

public class Candyfloss : FoodItem, ICookable<CandyflossType>
{
	public GameObject sprite;

	public CandyflossType candyflossType;
	private void Awake() {

		spriteRend = sprite.GetComponent<SpriteRenderer>();
	}

	public bool Prepare(Sprite newTexture) {
		if (!IsComplete)
		{
			changeView(newTexture);

			candyflossType = CandyflossType.Pink;
			IsComplete = true;
			return true;
		}
		return false;
	}

	private void changeView(Sprite newTexture) {
		spriteRend.sprite = newTexture;
	}
	public override bool CompareTo(FoodItem item) {
		var candyfloss = item.GetComponent<Candyfloss>();
		if (candyfloss) {
			return candyfloss.IsComplete;
		}
		return false;
	}

	public bool Prepare(CandyflossType type, Sprite sprite) {
		// The type argument is not used, so the result is always Pink.
		return Prepare(sprite);
	}
}
