using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The invader grid: columns line up with the board's, and rows count upward from the line above
/// the board.
/// </summary>
public class EnemyTileManager : SceneSingleton<EnemyTileManager>
{
	public const float ROW_HEIGHT = 124f;

	List<float> columnPositions = new List<float>();

	public void Set()
	{
		float x = -198f + (TileManager.TILE_GAP_X / 2f) - 6f;

		for (int column = 0; column < TileManager.TILE_COUNT_X; column++)
		{
			columnPositions.Add(x + column * (TileManager.TILE_SIZE_X + TileManager.TILE_GAP_X));
		}
	}

	public void Clear()
	{
		columnPositions.Clear();
	}

	/// <summary>
	/// The local position, under this grid's transform, of a place (column, row).
	/// </summary>
	public Vector3 GetPosition(Vector2 location)
	{
		return new Vector3(columnPositions[(int)location.x], ROW_HEIGHT * (location.y + 0.5f));
	}
}
