/*
 * Shows a stack of sticks that loses one stick per CandyflossMachine click and refills once
 * stackCount sticks are gone. Awake adds the children tagged "stick" to layers and subscribes
 * StickStackUpdate to the machine's OnClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class StickStack : MonoBehaviour
{
	private int stackCurrentCount = 0;
	private int stackCount = 5;
	public bool canClick = false;
	public CandyflossMachine machine;

	public List<GameObject> layers;

	public delegate void ClickAction(StickStack reporter);

	public static event ClickAction OnClicked;
	private void Awake() {
		machine.OnClick += StickStackUpdate;
		foreach (Transform item in transform) {	
			if (item.tag == "stick") {
				layers.Add(item.gameObject);
			}
		}
	}
	public void StickStackUpdate() {
		// layers needs at least stackCount entries; with 5, the fifth click hides the last stick
		// and the stack refills at once.
		layers[stackCurrentCount].SetActive(false);
		stackCurrentCount++;
		if (stackCurrentCount == stackCount) {
			stackCurrentCount = 0;
			foreach (var item in layers) {
				item.SetActive(true);
			}
		}


	}
}
