/*
 * Grid cell that links to its four neighbours and tracks the block it holds. A cell counts as
 * empty only when it holds no block and none is reserved through IsWillBeSetBlock. SetBlock stores
 * the block, clears the reservation and passes the cell's location to the block.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    [Space(10f)]
    public Tile aroundTopTile;
    public Tile aroundLeftTile;
    public Tile aroundRightTile;
    public Tile aroundBottomTile;
    public Block block;

    public Vector2 location;

    [SerializeField]
    private Block currentBlock;
    public Block CurrentBlock { get { return currentBlock; } }

    /// <summary>
    /// While this is true, IsEmpty reports false even with no block present; SetBlock clears it.
    /// </summary>
    public bool IsWillBeSetBlock = false;

    public bool IsEmpty
    {
        get
        {
            if (IsWillBeSetBlock == false && currentBlock == null)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Clears only the block reference, not the reservation flag.
    /// </summary>
    public void MakeEmpty()
    {
        currentBlock = null;
    }

    public void SetBlock(Block block)
    {
        currentBlock = block;

        this.IsWillBeSetBlock = false;

        block.SetLocation(this.location);
    }
}
