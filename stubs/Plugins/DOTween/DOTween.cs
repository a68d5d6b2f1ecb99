// Stand-in for the DOTween Unity asset (DG.Tweening): rotation tweens run over frames, with an ease.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Unset, InOutCirc }

	public enum RotateMode { FastBeyond360 }

	/// <summary>
	/// A running rotation of the object it sits on, in world angles.
	/// </summary>
	public class Tweener : MonoBehaviour
	{
		internal Vector3 from, to;
		internal float duration;
		float elapsed;
		Ease ease;

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		void Update()
		{
			elapsed += Time.deltaTime;
			float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
			// Unset is the default ease, out-quad.
			float e = ease == Ease.InOutCirc
				? (t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (1f + MathF.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t))) / 2f)
				: t * (2f - t);
			transform.eulerAngles = t < 1f ? from + (to - from) * e : to;
			if (t >= 1f)
				Destroy(this);
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// Turns from the present angles to the end angles as given, whole turns included.
		/// </summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Tweener tween = target.gameObject.AddComponent<Tweener>();
			tween.from = target.eulerAngles;
			tween.to = endValue;
			tween.duration = duration;
			return tween;
		}
	}
}
