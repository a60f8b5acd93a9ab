// Stand-in for the game engine's Transform (not the real engine): a parent/child tree with
// translation and scale; rotation is only stored, never applied.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 position
		{
			get { return mParent is null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
		}

		// The scale from this transform's space to the world.
		internal Vector3 WorldScale
		{
			get { return mParent is null ? localScale : Vector3.Scale(localScale, mParent.WorldScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = Vector3.Scale(point, localScale) + localPosition;
			return mParent is null ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (mParent is null ? point : mParent.InverseTransformPoint(point)) - localPosition;
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, mParent)) return;
			for (Transform t = p; t is not null; t = t.mParent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: " + name + " cannot be its own ancestor");
					return;
				}
			}
			Vector3 worldPos = position, worldScale = WorldScale;
			Attach(p);
			if (worldPositionStays)
			{
				position = worldPos;
				if (p is not null)
				{
					Vector3 ps = p.WorldScale;
					localScale = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
				}
				else localScale = worldScale;
			}
			Engine.RefreshTree(mGameObject);
		}

		// Moves this transform to the end of p's children (or makes it a root) with no lifecycle
		// messages and no change to its local values.
		internal void Attach(Transform p)
		{
			if (mParent is not null) mParent.children.Remove(this);
			mParent = p;
			if (p is not null) p.children.Add(this);
		}
	}
}
