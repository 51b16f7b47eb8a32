/*
 * Base for every food: it holds the food type, renderer, silhouette and a completion flag, and
 * declares CompareTo for matching against orders. Select plays the Animator's "Select" or "Normal"
 * state, falls back to a ScaleAnimation pulse, and always toggles the silhouette, so silouette
 * must be assigned.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class FoodItem : MonoBehaviour
{
	public const float FLY_SPEED = 12f;
	public const Ease FLY_EASE = Ease.InOutQuart;
	/// <summary>
	/// Maps the Coffee food class to its variant enum.
	/// </summary>
	public static Dictionary<Type, Type> types = new Dictionary<Type, Type> {
		[typeof(Coffee)] = typeof(CoffeeType)
	};
	private bool isComplete = false;
	public FoodType type;
	public SpriteRenderer spriteRend;
	public GameObject silouette;

	public virtual bool IsComplete {
		get {
			return isComplete;
		}
		set {
			isComplete = value;
		}
	}

	public abstract bool CompareTo(FoodItem item);

	public virtual void Select(bool mode) {
		var animator = GetComponent<Animator>();
		if (animator) {
			string command;
			if (mode) {
				command = "Select";
			} else {
				command = "Normal";
			}
			animator.Play(command);
		} else {
			var scaler = GetComponent<ScaleAnimation>();
			if (scaler) {
				if (mode) {
					scaler.Scale(0.95f,1.1f,0.3f,true);
				} else {
					scaler.ScaleStop(0.3f);
				}
			}
		}
		silouette.SetActive(mode);
	}
	
	
}
