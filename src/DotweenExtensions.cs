/*
 * Extension helpers for hierarchy checks, particle control and DOTween animations on UI and food
 * objects. The particle helpers look for a ParticleSystem on the object first and fall back to its
 * children. The fade helpers build one Sequence in which every Graphic, and for GameObjects also
 * every SpriteRenderer, fades in parallel. Calls on a Component are routed to the GameObject
 * version. The remaining methods return tweens or sequences for counters, progress bars, flying
 * food and shake effects, and the caller keeps them to chain or kill.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class DoTweenExtensions
{
	/// <summary>
	/// Walks up from target itself through each parent. A transform therefore counts as a child of
	/// itself, and a null target returns false.
	/// </summary>
	public static bool IsChildOf(this Transform target, Transform potentialParent)
	{
		for (; target != null; target = target.parent)
			if (target == potentialParent)
				return true;
		return false;
	}

	/// <summary>
	/// Compares the two transforms, so the same self-inclusive rule applies.
	/// </summary>
	public static bool IsChildOf(this GameObject target, GameObject potentialParent)
	{
		return target.transform.IsChildOf(potentialParent.transform);
	}

	/// <summary>
	/// Plays or stops the ParticleSystem found on the object, or else in its children; passing true
	/// also covers child systems. Nothing happens for a null or destroyed object, or when no system
	/// is found.
	/// </summary>
	public static void ChangeParticelsState(this GameObject target, bool playing)
	{
		if (target)
		{
			var particle = target.GetComponent<ParticleSystem>();
			particle = particle ? particle : target.GetComponentInChildren<ParticleSystem>();

			if (particle && playing) particle.Play(true);
			else if (particle && !playing) particle.Stop(true);
		}
	}

	public static void ChangeParticlesState(this Component target, bool playing)
	{
		if (target)
		{
			target.gameObject.ChangeParticelsState(playing);
		}
	}

	/// <summary>
	/// Emits count particles at once, using the same lookup order as ChangeParticelsState.
	/// </summary>
	public static void EmitParticels(this GameObject target, int count)
	{
		if (target)
		{
			var particle = target.GetComponent<ParticleSystem>();
			particle = particle ? particle : target.GetComponentInChildren<ParticleSystem>();
			particle.Emit(count);
		}
	}

	public static void EmitParticels(this Component target, int count)
	{
		if (target)
		{
			target.gameObject.EmitParticels(count);
		}
	}

	/// <summary>
	/// Color is a struct, so it is copied, changed and written back. Assigning target.color.a
	/// directly would not compile.
	/// </summary>
	public static void SetGraphicColorAlpha(this Graphic target, float a)
	{
		var color = target.color;
		color.a = a;
		target.color = color;
	}

	/// <summary>
	/// Fades this Graphic and every Graphic under it together. The first tween is appended and the
	/// rest are joined at time 0, so the whole sequence lasts duration.
	/// </summary>
	public static Sequence DOFadeWithChildren(this Graphic target, float endValue,
		float duration, bool from = false)
	{
		var seq = DOTween.Sequence().Append(target.DOFade(endValue, duration));
		foreach (var gr in target.GetComponentsInChildren<Graphic>())
			seq.Join(gr.DOFade(endValue, duration));
		return seq;
	}

	public static Sequence DOFadeWithChildren(this Graphic target, float startValue, float endValue,
		float duration, bool from = false)
	{
		// Alphas are set to startValue on the target and on each child first, so every fade begins
		// from startValue. For example, 0 to 1 gives a uniform fade-in even when some children
		// were half visible.
		target.SetGraphicColorAlpha(startValue);
		var seq = DOTween.Sequence().Append(target.DOFade(endValue, duration));
		foreach (var gr in target.GetComponentsInChildren<Graphic>())
		{
			gr.SetGraphicColorAlpha(startValue);
			seq.Join(gr.DOFade(endValue, duration));
		}

		return seq;
	}

	/// <summary>
	/// A receiver typed as Graphic binds to the more specific Graphic overloads above. Other
	/// components go to the GameObject version below.
	/// </summary>
	public static Sequence DOFadeWithChildren(this Component target, float endValue,
		float duration, bool from = false)
	{
		return target.gameObject.DOFadeWithChildren(endValue, duration, from);
	}

	/// <summary>
	/// Swing angle for DoShakeCracker: 10 degrees around z.
	/// </summary>
	static readonly Vector3 CRACKER_ROTATION = new Vector3(0,0,10);

	/// <summary>
	/// Builds one parallel sequence fading every Graphic and SpriteRenderer on the object and below
	/// it. An object with neither component yields an empty sequence.
	/// </summary>
	public static Sequence DOFadeWithChildren(this GameObject target, float endValue,
		float duration, bool from = false)
	{
		var seq = DOTween.Sequence();
		List<Graphic> graphics = new List<Graphic>();
		var direcGraphic = target.GetComponent<Graphic>();
		if (direcGraphic)
			graphics.Add(direcGraphic);
		target.GetComponentsInChildren(graphics);
		foreach (var gr in graphics)
		{
			var tw = gr.DOFade(endValue, duration);
			// From() reverses the tween: the object jumps to endValue and animates back to the
			// alpha it had, which gives a fade-in.
			tw = from ? tw.From() : tw;
			seq.Join(tw);
		}

		List<SpriteRenderer> renders = new List<SpriteRenderer>();
		var directRenderer = target.GetComponent<SpriteRenderer>();
		if (directRenderer)
			renders.Add(directRenderer);
		target.GetComponentsInChildren(renders);
		foreach (var rend in renders)
		{
			var tw = rend.DOFade(endValue, duration);
			tw = from ? tw.From() : tw;
			seq.Join(tw);
		}

		return seq;
	}

	public static Tweener DOIntText(this TMP_Text target,
		int startValue,
		int endValue,
		float duration, string format = null)
	{
		// The getter returns the captured startValue, and the setter writes each step as text. It
		// uses plain ToString when format is null or empty, otherwise string.Format; for example,
		// format "{0} pts" with 42 gives "42 pts".
		return DOTween.To(() => startValue, i => target.text = string.IsNullOrEmpty(format) ? i.ToString() : string.Format(format, i), endValue, duration);
	}

	public static Tweener DOIntText(this TMP_Text target,
		uint startValue,
		uint endValue,
		float duration, string format = null)
	{
		// Same as the int version, for unsigned counters.
		return DOTween.To(() => startValue, i => target.text = string.IsNullOrEmpty(format) ? i.ToString() : string.Format(format, i), endValue, duration);
	}

	public static Tweener DOAmount(this UIProgressBarBase target,
		float endValue,
		float duration)
	{
		// Tweens the bar's Amount property from its current value to endValue.
		return DOTween.To(() => target.Amount, v => target.Amount = v , endValue, duration);
	}

	public static Sequence DOFlyFood(this FoodItem target, Vector3 dstPos, Vector3? scale = null, float? time = null)
	{
		var tr = target.transform;
		var dist = (tr.position - dstPos).magnitude;
		// Duration is the distance divided by FLY_SPEED unless time is given, and is then raised
		// to at least 0.32 s. For example, a time of 0.2 becomes 0.32.
		var d = !time.HasValue ? (dist / FoodItem.FLY_SPEED) : time.Value;
		d = d < .32f ? 0.32f : d;
		Sequence s = DOTween.Sequence();
		s.Join(tr.DOMove(dstPos, d).SetEase(FoodItem.FLY_EASE));
		// The fade takes the second half of the flight, with a delay of d/2 and a length of d/2.
		// The item stays visible at first and is fully transparent on arrival.
		s.Join(target.DOFadeWithChildren(0f, d / 2).SetDelay(d / 2));
		// Scaling is optional and shares the move's duration and ease.
		if (scale != null) s.Join(tr.DOScale((Vector3)scale, d).SetEase(FoodItem.FLY_EASE));

		return s;
	}

	/// <summary>
	/// Runs six squash-and-stretch steps, 0.6 s in total, and ends at scale (1,1,1) whatever the
	/// starting scale was.
	/// </summary>
	public static Sequence DOShakeJelley(this Transform target)
	{
		return DOTween.Sequence().Append(target.DOScale(new Vector3(1.1f, 0.9f, 1), 0.08f))
			.Append(target.DOScale(new Vector3(0.9f, 1.2f, 1), 0.08f))
			.Append(target.DOScale(new Vector3(0.9f, 1.1f, 1), 0.08f))
			.Append(target.DOScale(new Vector3(1.2f, 0.9f, 1), 0.12f))
			.Append(target.DOScale(new Vector3(0.9f, 1.15f, 1), 0.12f))
			.Append(target.DOScale(new Vector3(1, 1, 1), 0.12f));
	}

	/// <summary>
	/// Tilts to +10 degrees, then swings to -10 over twice the time, which covers 20 degrees at the
	/// same speed. It then returns to zero rotation, 0.2 s in total.
	/// </summary>
	public static Sequence DoShakeCracker(this Transform target)
	{
		return DOTween.Sequence().Append(target.DORotate(CRACKER_ROTATION, 0.05f))
			.Append(target.DORotate(- CRACKER_ROTATION, 0.1f))
			.Append(target.DORotate(Vector3.zero,0.05f));
	}
}
