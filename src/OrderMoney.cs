/*
 * Animates a money popup: when enabled it fades and scales in, then drifts upward each physics
 * step at a speed that decays until it is disabled.
 */
using UnityEngine;

public class OrderMoney : MonoBehaviour
{
	private bool flyMoney = false;
	public float speed = 0.6f;
	private float fadeTime = 0.35f;
	

	private void OnEnable() {
		flyMoney = true;
		GetComponent<AnimationTypes>().Fade(0, 1, fadeTime, 0);
		GetComponent<ScaleAnimation>().Scale(0, 1, fadeTime * 1.5f,false);
	}
	private void FixedUpdate() {
		if (flyMoney) {
			transform.Translate(new Vector3(0, Time.fixedDeltaTime * speed, 0));
			// Dividing by 1.01 each step takes 0.6 down to about 0.22 after 100 steps.
			speed /= 1.01f;
		}
	}
	private void OnDisable() {
		flyMoney = false;
	}

}
