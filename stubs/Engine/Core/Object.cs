// Stand-in for the game engine's base Object (not the real engine): names, copying, destruction
// and the "fake null" of destroyed objects.
namespace UnityEngine
{
	public class Object
	{
		string mName = "";

		// Set once the object has been destroyed; from then on it compares equal to null.
		internal bool destroyed;

		// True while a Destroy of this object waits for the end of the frame.
		internal bool destroyQueued;

		// True while its OnDisable and OnDestroy messages run.
		internal bool dying;

		public string name
		{
			get { return this is Component c ? c.gameObject.mName : mName; }
			set
			{
				if (this is Component c) c.gameObject.mName = value;
				else mName = value;
			}
		}

		static bool IsNull(Object o)
		{
			return o is null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent);
		}

		// Destroys the object at the end of the current frame (or of the next one when called
		// between frames).
		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.Objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (!c.destroyed && c is T found) return found;
				}
			}
			return null;
		}
	}
}
