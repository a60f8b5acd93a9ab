// Stand-in for the game engine's Component, Behaviour and MonoBehaviour (not the real engine).
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return mGameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			mGameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			mGameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		// Lifecycle state: Awake has run; OnEnable has run without a matching OnDisable.
		internal bool awoken;
		internal bool enabledState;
		internal bool refreshing;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mGameObject is not null) Engine.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		/// <summary>
		/// Only the Coroutine overload exists here, unlike Unity, which can also stop a routine by
		/// its IEnumerator or method name.
		/// </summary>
		public void StopCoroutine(Coroutine routine)
		{
			if (routine is not null) routine.done = true;
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}
}
