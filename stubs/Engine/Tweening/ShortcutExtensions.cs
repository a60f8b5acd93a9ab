// Stand-in for the tween kit's Transform shortcuts (DOScale, DOMove, DOLocalPath, ...) — not the real kit.
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Transform tweens; each has the transform as its target and reads its start when it starts.</summary>
	public static class ShortcutExtensions
	{
		static Tweener Make(Transform t, float duration, System.Func<System.Action<float>> begin)
			=> DOTween.Add(new Tweener(duration, begin)).SetTarget(t);

		static Tweener Vector(Transform t, float duration, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 end)
			=> Make(t, duration, () => { Vector3 a = get(); return k => set(DOTween.Lerp(a, end, k)); });

		/// <summary>Tweens one axis (0 x, 1 y, 2 z) of a vector property, optionally rounded to whole numbers.</summary>
		static Tweener Axis(Transform t, float duration, System.Func<Vector3> get, System.Action<Vector3> set, int axis, float end, bool snapping = false)
			=> Make(t, duration, () =>
			{
				float a = get()[axis];
				return k =>
				{
					float v = a + (end - a) * k;
					Vector3 p = get();
					p[axis] = snapping ? System.MathF.Round(v) : v;
					set(p);
				};
			});

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
			=> Vector(t, duration, () => t.localScale, v => t.localScale = v, endValue);

		public static Tweener DOScale(this Transform t, float endValue, float duration)
			=> t.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
			=> Vector(t, duration, () => t.position, v => t.position = v, endValue);

		public static Tweener DOMoveY(this Transform t, float endValue, float duration)
			=> Axis(t, duration, () => t.position, v => t.position = v, 1, endValue);

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
			=> Vector(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
			=> Axis(t, duration, () => t.localPosition, v => t.localPosition = v, 0, endValue, snapping);

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
			=> Axis(t, duration, () => t.localPosition, v => t.localPosition = v, 1, endValue);

		/// <summary>Turns localEulerAngles to the end angles, each axis the shorter way round.</summary>
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
			=> Make(t, duration, () =>
			{
				Vector3 a = t.localEulerAngles, d = new Vector3(Turn(a.x, endValue.x), Turn(a.y, endValue.y), Turn(a.z, endValue.z));
				return k => t.localEulerAngles = new Vector3(a.x + d.x * k, a.y + d.y * k, a.z + d.z * k);
			});

		static float Turn(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;

		/// <summary>Moves localPosition from where it is through each point in turn, evenly by distance (straight segments).</summary>
		public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
			=> Make(t, duration, () =>
			{
				var pts = new Vector3[path.Length + 1];
				pts[0] = t.localPosition;
				path.CopyTo(pts, 1);
				var len = new float[pts.Length];
				for (int i = 1; i < pts.Length; i++)
				{
					Vector3 s = pts[i] - pts[i - 1];
					len[i] = len[i - 1] + System.MathF.Sqrt(s.x * s.x + s.y * s.y + s.z * s.z);
				}
				return k =>
				{
					if (pts.Length < 2) return;
					float d = System.Math.Clamp(k, 0f, 1f) * len[^1];
					int i = 1;
					while (i < pts.Length - 1 && len[i] < d) i++;
					float seg = len[i] - len[i - 1];
					t.localPosition = DOTween.Lerp(pts[i - 1], pts[i], seg > 0f ? (d - len[i - 1]) / seg : 1f);
				};
			});

		/// <summary>Goes to endValue in a straight line while hopping up by jumpPower numJumps times.</summary>
		public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			int jumps = System.Math.Max(numJumps, 1);
			var move = Make(t, duration, () =>
			{
				Vector3 a = t.localPosition;
				return k =>
				{
					float u = k * jumps, f = u - System.MathF.Floor(u);
					Vector3 p = DOTween.Lerp(a, endValue, k);
					p.y += jumpPower * 4f * f * (1f - f);
					t.localPosition = p;
				};
			}).SetEase(Ease.Linear);
			return DOTween.Sequence().Append(move).SetTarget(t);
		}

		/// <summary>Wobbles localScale at random around its start (vibrato shakes a second, fading out if asked), ending back at it.</summary>
		public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
			=> Make(t, duration, () =>
			{
				Vector3 s = t.localScale;
				int n = System.Math.Max(2, (int)(vibrato * duration));
				var off = new Vector3[n + 1];
				for (int i = 1; i < n; i++)
				{
					float amp = strength * (fadeOut ? 1f - (float)i / n : 1f);
					off[i] = new Vector3(Random.Range(-amp, amp), Random.Range(-amp, amp), Random.Range(-amp, amp));
				}
				return k =>
				{
					float u = System.Math.Clamp(k, 0f, 1f) * n;
					int i = System.Math.Min((int)u, n - 1);
					Vector3 o = DOTween.Lerp(off[i], off[i + 1], u - i);
					t.localScale = new Vector3(s.x + o.x, s.y + o.y, s.z + o.z);
				};
			}).SetEase(Ease.Linear);
	}
}
