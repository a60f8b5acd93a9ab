// Stand-in for the tween kit's DOTween static class and its update loop — not the real kit.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>Creates tweens and drives every live one from a hidden behaviour, by Time.deltaTime.</summary>
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static TweenRunner runner;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
			=> Add(new Tweener(duration, () => { float a = getter(); return k => setter(a + (endValue - a) * k); }));

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
			=> Add(new Tweener(duration, () => { Color a = getter(); return k => setter(Lerp(a, endValue, k)); }));

		public static Sequence Sequence() => Add(new Sequence());

		/// <summary>Kills the tweens whose id or target equals <paramref name="idOrTarget"/>; returns how many.</summary>
		public static int Kill(object idOrTarget, bool complete = false)
			=> ForEach(t => object.Equals(t.id, idOrTarget) || object.Equals(t.target, idOrTarget), t => t.Kill(complete));

		/// <summary>Kills every tween; with complete each first jumps to its end and runs its OnComplete.</summary>
		public static int KillAll(bool complete = false)
		{
			int n = 0;
			for (int pass = 0; pass < 8 && Live().Count > 0; pass++) n += ForEach(t => true, t => t.Kill(complete));
			return n;
		}

		public static int PlayAll() => ForEach(t => !t.playing, t => t.playing = true);
		public static int PauseAll() => ForEach(t => t.playing, t => t.playing = false);

		static int ForEach(System.Predicate<Tween> match, System.Action<Tween> act)
		{
			int n = 0;
			foreach (var t in Live().ToArray())
				if (!t.killed && match(t)) { n++; Safe(t, act); }
			tweens.RemoveAll(t => t.killed);
			return n;
		}

		/// <summary>The live list; when the hidden behaviour was destroyed (scene reload) its tweens are dropped.</summary>
		static List<Tween> Live()
		{
			if (runner == null && tweens.Count > 0) { foreach (var t in tweens) t.killed = true; tweens.Clear(); }
			return tweens;
		}

		internal static T Add<T>(T t) where T : Tween
		{
			if (runner == null) { Live(); runner = new GameObject("[Tweens]").AddComponent<TweenRunner>(); }
			t.born = Time.frameCount;
			tweens.Add(t);
			return t;
		}

		internal static void Detach(Tween t) => tweens.Remove(t);

		/// <summary>Safe mode: an exception from a setter or callback is logged and kills that tween.</summary>
		static void Safe(Tween t, System.Action<Tween> act)
		{
			try { act(t); }
			catch (System.Exception e) { Debug.LogException(e); t.killed = true; }
		}

		internal static void Update(float dt)
		{
			foreach (var t in tweens.ToArray())
				if (!t.killed && t.playing && !t.completed && t.born != Time.frameCount) Safe(t, x => x.Advance(dt));
			tweens.RemoveAll(t => t.killed);
		}

		internal static bool Gone(object target) => target is Object o && o == null;

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
		internal static Color Lerp(Color a, Color b, float k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);

		/// <summary>Eased progress for p in 0..1 (Back and Elastic overshoot).</summary>
		internal static float Evaluate(Ease ease, float p)
		{
			if (p <= 0f) return 0f;
			if (p >= 1f) return 1f;
			const float c1 = 1.70158f, c3 = c1 + 1f, pi = System.MathF.PI;
			float q = 1f - p;
			switch (ease)
			{
				case Ease.InSine: return 1f - System.MathF.Cos(p * pi / 2f);
				case Ease.OutSine: return System.MathF.Sin(p * pi / 2f);
				case Ease.InOutSine: return (1f - System.MathF.Cos(pi * p)) / 2f;
				case Ease.InQuad: return p * p;
				case Ease.OutQuad: return 1f - q * q;
				case Ease.InCubic: return p * p * p;
				case Ease.OutCubic: return 1f - q * q * q;
				case Ease.InBack: return c3 * p * p * p - c1 * p * p;
				case Ease.OutBack: return 1f - c3 * q * q * q + c1 * q * q;
				case Ease.OutElastic: return System.MathF.Pow(2f, -10f * p) * System.MathF.Sin((p * 10f - 0.75f) * 2f * pi / 3f) + 1f;
				case Ease.OutBounce:
					const float n = 7.5625f, d = 2.75f;
					if (p < 1f / d) return n * p * p;
					if (p < 2f / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
					if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
					p -= 2.625f / d; return n * p * p + 0.984375f;
				default: return p;
			}
		}
	}

	/// <summary>The hidden behaviour on "[Tweens]" that advances the tweens each frame.</summary>
	sealed class TweenRunner : MonoBehaviour
	{
		void Update() => DOTween.Update(Time.deltaTime);
	}
}
