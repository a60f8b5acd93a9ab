using UnityEngine;
using DG.Tweening;

/// <summary>
/// A numbered block on the board; its label shows the number.
/// </summary>
public class Block : MonoBehaviour
{
	[SerializeField] UILabel label = null;

	public UISprite guidedMissileEffect;

	int num;
	public int Num
	{
		get { return num; }
		set
		{
			num = value;
			label.text = num.ToString();
		}
	}

	/// <summary>
	/// Slides the block onto the tile at location.
	/// </summary>
	public void SetLocation(Vector2 location)
	{
		Tile tile = SceneSingleton<TileManager>.Instance.GetTile(location);
		transform.DOLocalMove(tile.transform.localPosition, SceneSingleton<BlockManager>.Instance.moveDuration);
	}
}
