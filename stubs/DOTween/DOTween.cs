// Stand-in for DOTween (DG.Tweening), the tweening plugin: the shortcuts the game calls, run by the
// engine stand-in's frame loop on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only four eases exist in this stub; the plugin's Ease lists many more.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutBack, InOutCirc }

	public class Tweener
	{
		private static readonly List<Tweener> tweens = new List<Tweener>();

		internal Component target;
		private Func<float[]> getter;
		private Action<float[]> setter;
		private float[] startValues;
		private float[] endValues;
		private float duration;
		private float delay;
		private float elapsed;
		private Ease ease = Ease.OutQuad;
		private TweenCallback onComplete;
		private bool killed;

		static Tweener()
		{
			EngineHost.frameAdvanced += updateAll;
			EngineHost.worldCleared += tweens.Clear;
		}

		internal Tweener(Component target, Func<float[]> getter, Action<float[]> setter, float[] endValues, float duration)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValues = endValues;
			this.duration = duration;
			tweens.Add(this);
		}

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tweener SetDelay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		// Ends the target's tweens without completing them.
		internal static int kill(Component target)
		{
			List<Tweener> found = tweens.FindAll(t => t.target == target);
			foreach (Tweener t in found) {
				t.killed = true;
				tweens.Remove(t);
			}
			return found.Count;
		}

		private static void updateAll()
		{
			foreach (Tweener t in tweens.ToArray()) {
				if (!t.killed && t.advance(Time.deltaTime)) {
					tweens.Remove(t);
					try {
						t.onComplete?.Invoke();
					} catch (Exception e) {
						Console.WriteLine(e);
					}
				}
			}
		}

		// The start value is taken when the tween starts, after its delay. True once it has landed on its end value.
		private bool advance(float dt)
		{
			elapsed += dt;
			if (elapsed < delay) {
				return false;
			}
			if (startValues == null) {
				startValues = getter();
			}
			float position = duration > 0f ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
			float eased = evaluate(ease, position);
			float[] values = new float[endValues.Length];
			for (int i = 0; i < values.Length; i++) {
				values[i] = position >= 1f ? endValues[i] : startValues[i] + (endValues[i] - startValues[i]) * eased;
			}
			setter(values);
			return position >= 1f;
		}

		private static float evaluate(Ease ease, float t)
		{
			switch (ease) {
				case Ease.Linear:
					return t;
				case Ease.OutBack:
					const float overshoot = 1.70158f;
					t -= 1f;
					return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
				case Ease.InOutCirc:
					return t < 0.5f
						? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f
						: ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
				default:
					return -t * (t - 2f);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new[] { target.position.x },
				v => target.position = new Vector3(v[0], target.position.y, target.position.z), new[] { endValue }, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new[] { target.position.y },
				v => target.position = new Vector3(target.position.x, v[0], target.position.z), new[] { endValue }, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new[] { target.localScale.x, target.localScale.y, target.localScale.z },
				v => target.localScale = new Vector3(v[0], v[1], v[2]), new[] { endValue, endValue, endValue }, duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new[] { target.localScale.x },
				v => target.localScale = new Vector3(v[0], target.localScale.y, target.localScale.z), new[] { endValue }, duration);
		}

		public static Tweener DOColor(this Camera target, Color endValue, float duration)
		{
			return new Tweener(target, () => new[] { target.backgroundColor.r, target.backgroundColor.g, target.backgroundColor.b, target.backgroundColor.a },
				v => target.backgroundColor = new Color(v[0], v[1], v[2], v[3]), new[] { endValue.r, endValue.g, endValue.b, endValue.a }, duration);
		}

		/// <summary>
		/// Takes no complete argument here, so tweens are always dropped where they stand; the
		/// plugin's DOKill(true) can first jump them to their ends and run their callbacks.
		/// </summary>
		public static int DOKill(this Component target)
		{
			return Tweener.kill(target);
		}
	}
}
