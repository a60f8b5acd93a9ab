// Stand-in for the tween kit's Tween, Tweener and Sequence types and their settings — not the real kit.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>A tween: one loop lasts duration; it plays loops times (-1 = forever), then runs OnComplete.</summary>
	public abstract class Tween
	{
		public object id, target;
		internal Ease ease = Ease.OutQuad;
		internal LoopType loopType;
		internal int loops = 1, loop, born;
		internal bool autoKill = true, playing = true, started, completed, killed;
		internal float duration;
		internal double elapsed;
		internal TweenCallback onComplete;
		internal const float Eps = 1e-5f;

		/// <summary>Length inside a sequence (endless loops play once there).</summary>
		internal float FullDuration => loops < 0 ? duration : duration * loops;

		internal abstract void Begin();
		internal abstract void Render(float t, int loop);
		internal virtual void NewLoop() { }
		internal virtual void Rewind() { completed = false; loop = 0; elapsed = 0; }

		/// <summary>Driven on its own by the kit: killed silently once its engine-object target is destroyed.</summary>
		internal void Advance(float dt)
		{
			if (DOTween.Gone(target)) { killed = true; return; }
			Goto(elapsed + dt);
			if (completed && autoKill) killed = true;
		}

		/// <summary>Shows the tween <paramref name="total"/> seconds after its start, over loops, and completes it at the end
		/// (times within Eps count as reached, so frames of 1/60 s add up to whole seconds).</summary>
		internal void Goto(double total)
		{
			elapsed = total;
			if (!started) { started = true; Begin(); }
			bool end = duration <= 0f || loops >= 0 && total + Eps >= (double)duration * loops;
			int at = end ? System.Math.Max(loops, 1) - 1 : (int)((total + Eps) / duration);
			while (loop < at && !killed) { Render(duration, loop); loop++; NewLoop(); }
			if (killed) return;
			Render(end ? duration : (float)System.Math.Max(0.0, total - loop * (double)duration), loop);
			if (end && !killed) { completed = true; onComplete?.Invoke(); }
		}

		/// <summary>Stops the tween; with complete it first jumps to its end (the current loop's, when endless) and runs OnComplete.</summary>
		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete && !completed)
			{
				if (loops < 0) loops = loop + 1;
				Goto((double)duration * System.Math.Max(loops, 1));
			}
			killed = true;
		}

		/// <summary>Yield it in a coroutine to wait until the tween completes or is killed.</summary>
		public CustomYieldInstruction WaitForCompletion() => new Wait(this);

		sealed class Wait : CustomYieldInstruction
		{
			readonly Tween t;
			public Wait(Tween t) { this.t = t; }
			public override bool keepWaiting => !t.completed && !t.killed;
		}
	}

	/// <summary>A tween of one value: reads its start when it first starts, then sets start + (end - start) * eased progress.</summary>
	public sealed class Tweener : Tween
	{
		readonly System.Func<System.Action<float>> begin;
		System.Action<float> apply;

		internal Tweener(float duration, System.Func<System.Action<float>> begin) { this.duration = duration; this.begin = begin; }

		internal override void Begin() => apply = begin();

		internal override void Render(float t, int loop)
		{
			float p = duration > 0f ? System.Math.Clamp(t / duration, 0f, 1f) : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
			apply(DOTween.Evaluate(ease, p) + (loopType == LoopType.Incremental ? loop : 0));
		}
	}

	/// <summary>A timeline of tweens and callbacks; the tweens in it are driven by it. Each loop replays it from the start.</summary>
	public sealed class Sequence : Tween
	{
		sealed class Item { public float at; public Tween tween; public TweenCallback call; public bool done; }
		readonly List<Item> items = new List<Item>();
		float lastStart;

		internal Sequence() { ease = Ease.Linear; }

		Sequence Add(float at, Tween t, TweenCallback call)
		{
			if (t != null) { DOTween.Detach(t); duration = System.Math.Max(duration, at + t.FullDuration); }
			items.Add(new Item { at = at, tween = t, call = call });
			return this;
		}

		public Sequence Append(Tween t) { lastStart = duration; return Add(duration, t, null); }
		public Sequence Join(Tween t) => Add(lastStart, t, null);
		public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
		public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);
		public Sequence AppendInterval(float interval) { duration += interval; return this; }

		internal override void Begin() { }
		internal override void NewLoop() { foreach (var i in items) { i.done = false; i.tween?.Rewind(); } }
		internal override void Rewind() { base.Rewind(); NewLoop(); }

		internal override void Render(float t, int loop)
		{
			if (duration > 0f) t = System.Math.Clamp(duration * DOTween.Evaluate(ease, t / duration), 0f, duration);
			for (int n = 0; n < items.Count && !killed; n++)
			{
				var i = items[n];
				if (i.done || t + Eps < i.at) continue;
				if (i.call != null) { i.done = true; i.call(); continue; }
				var c = i.tween;
				if (c.killed || DOTween.Gone(c.target)) { c.killed = i.done = true; continue; }
				c.Goto(System.Math.Clamp(t - i.at, 0f, c.FullDuration));
				i.done = c.completed;
			}
		}
	}

	/// <summary>The fluent settings; each returns the tween it is called on.</summary>
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops < 0 ? -1 : System.Math.Max(loops, 1);
			t.loopType = loopType;
			return t;
		}
	}
}
