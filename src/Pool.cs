using System.Collections.Generic;

/// <summary>
/// Reuses released items; Release disposes the item and keeps it for the next Instantiate.
/// </summary>
public class Pool<T> where T : Pool<T>, new()
{
	static Stack<T> pool = new Stack<T>();

	public static T Instantiate()
	{
		if (pool.Count > 0)
		{
			return pool.Pop();
		}

		return new T();
	}

	public virtual void Dispose()
	{
	}

	public void Release()
	{
		Dispose();
		pool.Push((T)this);
	}
}
