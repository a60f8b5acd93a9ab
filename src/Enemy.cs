using UnityEngine;

/// <summary>
/// One numbered invader at a place of the invader grid; its label shows the value left.
/// </summary>
public class Enemy : MonoBehaviour
{
	public UISprite sprite;
	public UISprite eyes;
	public UILabel label;

	public Enemy_Data Enemy_Data;
	public Vector2 location;
	public bool isBoss;

	int originValue;
	public int OriginValue
	{
		get { return originValue; }
	}

	int value;
	public int Value
	{
		get { return value; }
		set
		{
			this.value = value;
			label.text = this.value.ToString();
		}
	}

	/// <summary>
	/// Where missiles hit.
	/// </summary>
	public Vector3 TargetPos
	{
		get { return transform.position; }
	}

	public void Set(Enemy_Data data, Vector2 _location)
	{
		Enemy_Data = data;
		location = _location;
		isBoss = data.IsBoss;
		originValue = data.Value;
		Value = data.Value;
	}
}
