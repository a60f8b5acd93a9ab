using UnityEngine;

public class BaseObject : MonoBehaviour
{
	public Transform FindInChild(string name)
	{
		return Utility.FindInChild(name, transform);
	}
}
