/*
 * Builds a 4×4 board of pooled tiles and indexes it by (column, row), by row and by column. It
 * then turns each drag direction into a slide-and-merge plan for the blocks on the board. On an
 * Input_Drag notification, MoveNMergeBlock groups occupied tiles into lines, works out where every
 * block lands and which pairs merge, empties the tiles and hands the plan to BlockManager. When
 * BlockManager reports that all moves have ended, CheckMatchLine looks for full rows or columns of
 * one number and fires guided missiles from them; otherwise the turn advances. A full board with
 * no move and no mergeable neighbours triggers an automatic missile fire. Set builds the board
 * into empty collections and Clear tears it down.
 */
using C;
using C.Collections;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UX.UI.ObjectPool;

public class TileManager : SceneSingleton<TileManager>
{
    #region Constant Values
    /// <summary>
    /// TILE_COUNT_X bounds the row loop and TILE_COUNT_Y bounds the column loop in CreateTile.
    /// TILE_COUNT_Y is also the far edge for Right and Up moves. MoveNMergeBlock tests for a full
    /// board with the literal 16, which equals 4 × 4.
    /// </summary>
    public const int TILE_COUNT_X = 4;
    public const int TILE_COUNT_Y = 4;
    /// <summary>
    /// Size plus gap gives the 135-unit step between tile centres in CreateTile.
    /// </summary>
    public const int TILE_SIZE_X = 132;
    public const int TILE_SIZE_Y = 132;
    public const int TILE_GAP_X = 3;
    public const int TILE_GAP_Y = 3;
    #endregion

    #region MonoBehaviour
    [SerializeField]
    private Transform tileParent;

    [SerializeField]
    private Tile tilePrefab;
    #endregion

    #region NotShowInInspector
    /// <summary>
    /// Keyed by (column, row) as whole-number floats, so (0,0) is placed at the lower left of
    /// tileParent and Up moves toward a larger row. Neighbour links, lookups, moves and the
    /// game-over check all go through this map.
    /// </summary>
    public Dictionary<Vector2, Tile> tileDict = new Dictionary<Vector2, Tile>();

    /// <summary>
    /// Tiles in creation order. Clear uses it to return every tile to the pool, and the random
    /// pickers draw from it.
    /// </summary>
    public List<Tile> tileList = new List<Tile>();

    /// <summary>
    /// Row index mapped to that row's tiles in column order 0 to 3; CheckMatchLine scans these.
    /// </summary>
    public Dictionary<int, List<Tile>> tileByRowDict = new Dictionary<int, List<Tile>>();

    /// <summary>
    /// Column index mapped to that column's tiles in row order 0 to 3.
    /// </summary>
    public Dictionary<int, List<Tile>> tileByColumnDict = new Dictionary<int, List<Tile>>();
    #endregion

    #region InGameInformation
    /// <summary>
    /// Set true by MoveNMergeBlock when its plan moves or merges any block. Both flags are reset at
    /// the start of each move plan.
    /// </summary>
    [Header("- InGame Information")]
    public bool isExistMoveBlock;

    /// <summary>
    /// Set by CheckGameOverCondition, and true only when it finds no adjacent pair that could
    /// merge.
    /// </summary>
    public bool isGameOverState;
    #endregion

    private void Awake()
    {
        // Subscribes the drag handler and the end-of-move handler; OnDestroy removes the same two.
        var notificationCenter = SceneSingleton<NotificationCenter>.Instance;
        if (notificationCenter != null)
        {
            // AddObserver
            notificationCenter.AddObserver(On_Input_Drag, Message.Input_Drag);
            notificationCenter.AddObserver(On_BlockManager_AllBlockMoveEnded, Message.BlockManager_AllBlockMoveEnded);
        }
    }

    private void OnDestroy()
    {
        var notificationCenter = SceneSingleton<NotificationCenter>.Instance;
        if (notificationCenter != null)
        {
            // RemoveObserver
            notificationCenter.RemoveObserver(On_Input_Drag);
            notificationCenter.RemoveObserver(On_BlockManager_AllBlockMoveEnded);
        }
    }

    /// <summary>
    /// Expects empty collections. If it runs again without Clear, tileDict keeps the old tile at
    /// each location, while the new tiles still join tileList and the row and column lists.
    /// </summary>
    public void Set()
    {
        // CreateTile must run first, because SetAroundTile finds neighbours by looking them up in
        // tileDict, which CreateTile fills.
        CreateTile();
        SetAroundTile();
    }

    public void Clear()
    {
        isExistMoveBlock = false;
        isGameOverState = false;

        // Returns each tile to the pool, then empties every index so a following Set starts from
        // nothing.
        for (int i = 0; i < tileList.Count; i++)
        {
            var currentTile = tileList[i];
            GameObjectPool.Destroy(currentTile.gameObject);
        }

        tileList.Clear();
        tileDict.Clear();
        tileByRowDict.Clear();
        tileByColumnDict.Clear();
    }

    private void CreateTile()
    {
        // The start works out to -198 + 1.5 - 6 = -202.5, which is -1.5 × 135. With a 135 step the
        // four centres fall at -202.5, -67.5, 67.5 and 202.5, symmetric about tileParent's origin.
        float x = -198f;
        x += (TILE_GAP_X / 2f);
        x -= 6f;  // 타일 사이즈가 132여야하는데, 138로 되어있다.

        // The outer loop walks rows, which set the vertical position held in x. The inner loop
        // walks columns, which set the horizontal position held in y. The two are swapped when the
        // position is written out below.
        for (int row = 0; row < TILE_COUNT_X; row++)
        {
            // y restarts at the left edge for every row.
            float y = -198f;
            y += (TILE_GAP_Y / 2f);
            y -= 6f;  // 타일 사이즈가 132여야하는데, 138로 되어있다.

            if (row > 0)
            {
                // The step is added only after the first row, so row 0 keeps the start value.
                x += (TILE_SIZE_X + TILE_GAP_Y);
            }
            else
            {
                // Nothing To Do
            }

            for (int column = 0; column < TILE_COUNT_Y; column++)
            {
                var tile = GameObjectPool.Instantiate<Tile>(tilePrefab.gameObject);

                // The tile's current name gets its column and row appended.
                StringEditorGH.AppendFormat("{0} x:{1}, y:{2}", tile.name, column, row);

                tile.name = StringEditorGH.GetString();
                // Location is (column, row), the key used by every lookup in this class.
                tile.location = new Vector2(column, row);

                if (false == tileDict.ContainsKey(tile.location))
                {
                    tileDict.Add(tile.location, tile);
                }
                else
                {
                    // Nothing To Do
                }

                if (false == tileList.Contains(tile))
                {
                    tileList.Add(tile);
                }
                else
                {
                    // Nothing To Do
                }

                if (false == tileByRowDict.ContainsKey(row))
                {
                    // This tileList is a new local list for the row, not the tileList field.
                    List<Tile> tileList = new List<Tile>();
                    tileList.Add(tile);

                    tileByRowDict.Add(row, tileList);
                }
                else
                {
                    tileByRowDict[row].Add(tile);
                }

                if (false == tileByColumnDict.ContainsKey(column))
                {
                    List<Tile> tileList = new List<Tile>();
                    tileList.Add(tile);

                    tileByColumnDict.Add(column, tileList);
                }
                else
                {
                    tileByColumnDict[column].Add(tile);
                }

                Transform tileTransform = tile.transform;
                // SetParent keeps the world transform by default, which can change local scale, so
                // the scale is reset to one afterwards.
                tileTransform.SetParent(tileParent);
                tileTransform.localScale = Vector3.one;

                if (column > 0)
                {
                    y += (TILE_SIZE_Y + TILE_GAP_Y);
                }
                else
                {
                    // Nothing To Do
                }

                // Written as (y, x): the column-driven value is horizontal and the row-driven
                // value is vertical. Example: column 2, row 1 gives (-202.5 + 270, -202.5 + 135) =
                // (67.5, -67.5).
                tileTransform.localPosition = new Vector3(y, x);
            }
        }
    }

    /// <summary>
    /// Links each tile to its four grid neighbours. Top is row + 1 and bottom is row - 1, matching
    /// the vertical layout. Edge tiles get no assignment on a side that has no neighbour.
    /// </summary>
    private void SetAroundTile()
    {
        // Dictionary에 있는 타일들을 순회
        var etr = tileDict.GetEnumerator();
        while (etr.MoveNext())
        {
            var key = etr.Current.Key;
            var value = etr.Current.Value;

            var xx = key.x;
            var yy = key.y;

            // Top Directiory
            var topKey = new Vector2(xx, yy + 1);
            if (true == tileDict.ContainsKey(topKey))
            {
                value.aroundTopTile = tileDict[topKey];
            }
            else
            {
                // Nothing To Do
            }

            // Left Directiory
            var leftKey = new Vector2(xx - 1, yy);
            if (true == tileDict.ContainsKey(leftKey))
            {
                value.aroundLeftTile = tileDict[leftKey];
            }
            else
            {
                // Nothing To Do
            }

            // Right Direction
            var rightKey = new Vector2(xx + 1, yy);
            if (true == tileDict.ContainsKey(rightKey))
            {
                value.aroundRightTile = tileDict[rightKey];
            }
            else
            {
                // Nothing To Do
            }

            // Bottom Direction
            var bottomKey = new Vector2(xx, yy - 1);
            if (true == tileDict.ContainsKey(bottomKey))
            {
                value.aroundBottomTile = tileDict[bottomKey];
            }
            else
            {
                // Nothing To Do
            }
        }
    }

    /// <summary>
    /// Coordinates are column then row. Off-board values give null through the Vector2 overload.
    /// </summary>
    public Tile GetTile(float x, float y)
    {
        Vector2 key = new Vector2(x, y);
        return GetTile(key);
    }

    public Tile GetTile(Vector2 location)
    {
        if (true == tileDict.ContainsKey(location))
        {
            return tileDict[location];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Draws random indices until one lands on an empty tile, so the caller must make sure an empty
    /// tile exists; the loop has no other exit.
    /// </summary>
    public Tile GetRandomEmptyTile()
    {
        while (true)
        {
            var ran = Random.Range(0, tileList.Count);
            var tile = tileList[ran];

            if (true == tile.IsEmpty)
            {
                return tile;
            }
            else
            {
                continue;
            }
        }
    }

    /// <summary>
    /// Same as GetRandomEmptyTile but for occupied tiles, so at least one block must be on the
    /// board.
    /// </summary>
    public Tile GetRandomHasBlockTile()
    {
        while (true)
        {
            var ran = Random.Range(0, tileList.Count);
            var tile = tileList[ran];

            if (false == tile.IsEmpty)
            {
                return tile;
            }
            else
            {
                continue;
            }
        }
    }

    /// <summary>
    /// Merges only two present blocks with equal Num that are not already at the stage's
    /// MaxBlockValue. mergeValue becomes double the Num, e.g. 8 and 8 give 16. On false, mergeValue
    /// is left as passed.
    /// </summary>
    private bool CanMergeBlock(Block currentBlock, Block targetBlock, ref int mergeValue)
    {
        if (null != currentBlock && null != targetBlock)
        {
            if(targetBlock.Num == currentBlock.Num &&
                currentBlock.Num != SceneSingleton<GameManager>.Instance.stageData.MaxBlockValue )
            {
                mergeValue = targetBlock.Num * 2;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Plans one slide. It returns true and sends a plan to BlockManager when any block moves or
    /// merges, and otherwise returns false with the tiles untouched. In the plan, each destination
    /// (column, row) maps to the blocks that end there: one block, or two when they merge, the
    /// first being the block that landed there first. The merged value is kept in the second map.
    /// </summary>
    public bool MoveNMergeBlock(MoveDirection direction)
    {
        var hasBlockTiles = GetHasBlockTileList();

        Dictionary<int, List<Tile>> tileListByLocationDic = new Dictionary<int, List<Tile>>();
        // Left and Right group occupied tiles by row and sort each row by column, ascending. Up
        // and Down group by column and sort by row, ascending. Any other direction leaves the map
        // empty, so nothing moves.
        if (direction == MoveDirection.Right || direction == MoveDirection.Left)
        {
            // Set Dictionary
            for (int i = 0; i < hasBlockTiles.Count; i++)
            {
                var currentTile = hasBlockTiles[i];
                var key = (int)currentTile.location.y;
                List<Tile> tileList = null;
                if (false == tileListByLocationDic.ContainsKey(key))
                {
                    tileList = new List<Tile>();
                    tileListByLocationDic.Add(key, tileList);
                }
                else
                {
                    tileList = tileListByLocationDic[key];
                }
                tileList.Add(currentTile);
            }

            // Sorting By Location
            var etr = tileListByLocationDic.GetEnumerator();
            while (etr.MoveNext())
            {
                var currentTileList = etr.Current.Value;
                currentTileList.Sort(SortCol);
            }
        }
        else if (direction == MoveDirection.Down || direction == MoveDirection.Up)
        {
            // Set Dictionary
            for (int i = 0; i < hasBlockTiles.Count; i++)
            {
                var currentTile = hasBlockTiles[i];
                var key = (int)currentTile.location.x;
                List<Tile> tileList = null;
                if (false == tileListByLocationDic.ContainsKey(key))
                {
                    tileList = new List<Tile>();
                    tileListByLocationDic.Add(key, tileList);
                }
                else
                {
                    tileList = tileListByLocationDic[key];
                }
                tileList.Add(currentTile);
            }

            // Sorting By Location
            var etr = tileListByLocationDic.GetEnumerator();
            while (etr.MoveNext())
            {
                var currentTileList = etr.Current.Value;
                currentTileList.Sort(SortRow);
            }
        }

        // 타일에 배치되어 있던 블럭들의 이동정보 및 합쳐짐 결과
        Dictionary<Vector2, List<Block>> tileMoveResultDict = new Dictionary<Vector2, List<Block>>();
        Dictionary<Vector2, int> mergedTileMoveResultDict = new Dictionary<Vector2, int>();

        // Both flags are recomputed for this move; isGameOverState is set again only if the
        // game-over check runs below.
        isExistMoveBlock = false;
        isGameOverState = false;

        // Dictionary에 있는 리스트를 순회하여 각 리스트별로 이동시키고 합쳐준다
        var enumerator = tileListByLocationDic.GetEnumerator();
        // Each line is handled from the side it slides toward, so blocks nearer that edge claim
        // their slots first.
        while (enumerator.MoveNext())
        {
            var currentTileList = enumerator.Current.Value;
            for (int i = 0; i < currentTileList.Count; i++)
            {
                if (direction == MoveDirection.Right)
                {
                    // Right takes the rightmost block first and scans target columns from the far
                    // edge back to the block's own column. It lands on the first free slot, unless
                    // the slot just beyond holds an unmerged equal block, in which case it merges
                    // there. Example: 2, 2, 4 in columns 0 to 2. The 4 goes to column 3, the
                    // second 2 goes to column 2 (it can't merge with the 4), and the first 2
                    // merges into column 2, leaving 4 and 4.
                    var tile = currentTileList[currentTileList.Count - (1 + i)];

                    for (int x = TILE_COUNT_Y - 1; x >= tile.location.x; x--)
                    {
                        // Claimed slots run contiguously from the edge, so skipping them reaches
                        // the block's own column at worst.
                        if (true == tileMoveResultDict.ContainsKey(new Vector2(x, tile.location.y)))
                        {
                            continue;
                        }

                        // 다음 타일에 합쳐질수있는지 체크
                        if (tileMoveResultDict.ContainsKey(new Vector2(x + 1, tile.location.y)) &&
                            false == mergedTileMoveResultDict.ContainsKey(new Vector2(x + 1, tile.location.y)))
                        {
                            // The merged-slot check keeps a third block out. With 2, 2, 2, 2 the
                            // result is a 4 in column 2 and a 4 in column 3, not three blocks in
                            // column 3.
                            var currentTileList2 = tileMoveResultDict[new Vector2(x + 1, tile.location.y)];

                            int mergeValue = 0;
                            if (CanMergeBlock(tile.CurrentBlock, currentTileList2[0], ref mergeValue))
                            {
                                // The merging block is listed after the block already there, and
                                // the doubled value goes into mergedTileMoveResultDict under the
                                // same key.
                                currentTileList2.Add(tile.CurrentBlock);
                                mergedTileMoveResultDict.Add(new Vector2(x + 1, tile.location.y), mergeValue);
                                isExistMoveBlock = true;
                                break;
                            }
                        }

                        if (false == tileMoveResultDict.ContainsKey(new Vector2(x, tile.location.y)))
                        {
                            List<Block> blockList = new List<Block>();
                            blockList.Add(tile.CurrentBlock);
                            tileMoveResultDict.Add(new Vector2(x, tile.location.y), blockList);
                        }
                        else
                        {
                            var blockList = tileMoveResultDict[new Vector2(x, tile.location.y)];
                            blockList.Add(tile.CurrentBlock);
                        }

                        // A block that lands on its own column still claims its slot but does not
                        // count as a move.
                        if (tile.location != new Vector2(x, tile.location.y))
                        {
                            isExistMoveBlock = true;
                        }
                        
                        break;
                    }
                }
                else if (direction == MoveDirection.Left)
                {
                    // Mirror of Right: the leftmost block goes first, target columns are scanned
                    // from 0 upward, and the merge candidate is at column x - 1.
                    var tile = currentTileList[0 + i];

                    for (int x = 0; x <= tile.location.x; x++)
                    {
                        if (true == tileMoveResultDict.ContainsKey(new Vector2(x, tile.location.y)))
                        {
                            continue;
                        }

                        // 다음 타일에 합쳐질수있는지 체크
                        if (tileMoveResultDict.ContainsKey(new Vector2(x - 1, tile.location.y)) &&
                            false == mergedTileMoveResultDict.ContainsKey(new Vector2(x - 1, tile.location.y)))
                        {
                            var currentTileList2 = tileMoveResultDict[new Vector2(x - 1, tile.location.y)];

                            int mergeValue = 0;
                            if (CanMergeBlock(tile.CurrentBlock, currentTileList2[0], ref mergeValue))
                            {
                                currentTileList2.Add(tile.CurrentBlock);
                                mergedTileMoveResultDict.Add(new Vector2(x - 1, tile.location.y), mergeValue);
                                isExistMoveBlock = true;
                                break;
                            }
                        }

                        if (false == tileMoveResultDict.ContainsKey(new Vector2(x, tile.location.y)))
                        {
                            List<Block> blockList = new List<Block>();
                            blockList.Add(tile.CurrentBlock);
                            tileMoveResultDict.Add(new Vector2(x, tile.location.y), blockList);
                        }
                        else
                        {
                            var blockList = tileMoveResultDict[new Vector2(x, tile.location.y)];
                            blockList.Add(tile.CurrentBlock);
                        }

                        if (tile.location != new Vector2(x, tile.location.y))
                        {
                            isExistMoveBlock = true;
                        }

                        break;
                    }
                }
                else if (direction == MoveDirection.Up)
                {
                    // Up mirrors Right along a column: the highest row goes first, targets are
                    // scanned from the top row down, and the merge candidate is at y + 1.
                    var tile = currentTileList[currentTileList.Count - (1 + i)];

                    for (int y = TILE_COUNT_Y - 1; y >= tile.location.y; y--)
                    {
                        if (true == tileMoveResultDict.ContainsKey(new Vector2(tile.location.x, y)))
                        {
                            continue;
                        }

                        // 다음 타일에 합쳐질수있는지 체크
                        if (tileMoveResultDict.ContainsKey(new Vector2(tile.location.x, y + 1)) &&
                            false == mergedTileMoveResultDict.ContainsKey(new Vector2(tile.location.x, y + 1)))
                        {
                            var currentTileList2 = tileMoveResultDict[new Vector2(tile.location.x, y + 1)];

                            int mergeValue = 0;
                            if (CanMergeBlock(tile.CurrentBlock, currentTileList2[0], ref mergeValue))
                            {
                                currentTileList2.Add(tile.CurrentBlock);
                                mergedTileMoveResultDict.Add(new Vector2(tile.location.x, y + 1), mergeValue);
                                isExistMoveBlock = true;
                                break;
                            }
                        }

                        if (false == tileMoveResultDict.ContainsKey(new Vector2(tile.location.x, y)))
                        {
                            List<Block> blockList = new List<Block>();
                            blockList.Add(tile.CurrentBlock);
                            tileMoveResultDict.Add(new Vector2(tile.location.x, y), blockList);
                        }
                        else
                        {
                            var blockList = tileMoveResultDict[new Vector2(tile.location.x, y)];
                            blockList.Add(tile.CurrentBlock);
                        }

                        if (tile.location != new Vector2(tile.location.x, y))
                        {
                            isExistMoveBlock = true;
                        }
                        
                        break;
                    }
                }
                else if (direction == MoveDirection.Down)
                {
                    // Down mirrors Left: the lowest row goes first, targets are scanned from row 0
                    // upward, and the merge candidate is at y - 1.
                    var tile = currentTileList[0 + i];

                    for (int y = 0; y <= tile.location.y; y++)
                    {
                        if (true == tileMoveResultDict.ContainsKey(new Vector2(tile.location.x, y)))
                        {
                            continue;
                        }

                        // 다음 타일에 합쳐질수있는지 체크
                        if (tileMoveResultDict.ContainsKey(new Vector2(tile.location.x, y - 1)) &&
                            false == mergedTileMoveResultDict.ContainsKey(new Vector2(tile.location.x, y - 1)))
                        {
                            var currentTileList2 = tileMoveResultDict[new Vector2(tile.location.x, y - 1)];

                            int mergeValue = 0;
                            if (CanMergeBlock(tile.CurrentBlock, currentTileList2[0], ref mergeValue))
                            {
                                currentTileList2.Add(tile.CurrentBlock);
                                mergedTileMoveResultDict.Add(new Vector2(tile.location.x, y - 1), mergeValue);
                                isExistMoveBlock = true;
                                break;
                            }
                        }

                        if (false == tileMoveResultDict.ContainsKey(new Vector2(tile.location.x, y)))
                        {
                            List<Block> blockList = new List<Block>();
                            blockList.Add(tile.CurrentBlock);
                            tileMoveResultDict.Add(new Vector2(tile.location.x, y), blockList);
                        }
                        else
                        {
                            var blockList = tileMoveResultDict[new Vector2(tile.location.x, y)];
                            blockList.Add(tile.CurrentBlock);
                        }

                        if (tile.location != new Vector2(tile.location.x, y))
                        {
                            isExistMoveBlock = true;
                        }
                        
                        break;
                    }
                }
                else
                {
                    continue;
                }
            }
        }

        // Nothing moved or merged, so the method returns false without touching tiles. Only a full
        // board of 16 occupied tiles is checked for game over.
        if (false == isExistMoveBlock)
        {
            // 타일이 가득차있는지 체크
            if (16 == hasBlockTiles.Count)
            {
                // 게임오버 조건인지 체크하여 게임오버를 진행한다.
                if (true == CheckGameOverCondition())
                {
                    // 현재는 Test로 Gameover일 때 유도미사일 발싸를 한다.
                    Sequence sequence = DOTween.Sequence();
                    // On game over, the sequence shows a warning, switches the state to
                    // MissileFire, sends Input_PressStart and plays the charging sound. 0.4 s
                    // later it counts a normal missile fire and sends AttackButton_OnClick. The
                    // method returns false without waiting for the sequence.
                    sequence.AppendCallback(() =>
                    {
                        SceneSingleton<UIManager>.Instance.Warning_In2048Puzzle("warning_full_block_auto_fire", 1.2f);
                        SceneSingleton<GameManager>.Instance.TryChangeState(eGameState.MissileFire);
                        SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.Input_PressStart);
                        GameSceneSound.Instance.playSound(EGameSceneSound.Charging);
                    })
                    .AppendInterval(0.4f)
                    .AppendCallback(() =>
                    {
					SceneSingleton<RecordManager>.Instance.normalMissileFireCnt++;
                    SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.AttackButton_OnClick);
                    });
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Nothing To Do
        }

        // Every occupied tile is emptied, including tiles whose block stays put, since every block
        // appears in the plan at its destination.
        var enumeratorTile = tileDict.GetEnumerator();
        while (enumeratorTile.MoveNext())
        {
            var tile = enumeratorTile.Current.Value;

            if (false == tile.IsEmpty)
            {
                tile.MakeEmpty();
            }
            else
            {
                // Nothing To Do
            }
        }

        // Block Manager에게 이동시키라고 명령한다.
        // 출발지였던 타일의 정보는 이미 비워져있는 상태이다.
        SceneSingleton<BlockManager>.Instance.MoveNMergeBlock(tileMoveResultDict, mergedTileMoveResultDict);
        return true;
    }

    /// <summary>
    /// Returns true when no occupied tile below MaxBlockValue has a right (x + 1) or top (y + 1)
    /// neighbour with the same absolute Num, ignoring pairs where both are zero or negative.
    /// Checking two sides covers each adjacent pair once. Empty tiles are only skipped, so this can
    /// return true on a board with gaps; MoveNMergeBlock calls it only on a full board.
    /// </summary>
    public bool CheckGameOverCondition()
    {
        isGameOverState = false;

        var enumerator = tileDict.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var currentTile = enumerator.Current.Value;
            if (true == currentTile.IsEmpty)
            {
                continue;
            }
            else if(false == currentTile.IsEmpty)
            {
                // Blocks at the stage maximum can't merge, so they are passed over. An equal
                // neighbour would also be at the maximum and be passed over itself.
                if(currentTile.CurrentBlock.Num == SceneSingleton<GameManager>.Instance.stageData.MaxBlockValue)
                {
                    continue;
                }

                // 주변 블럭과 같은 숫자인지 체크
                var key = new Vector2(currentTile.location.x + 1, currentTile.location.y);
                if (tileDict.ContainsKey(key))
                {
                    var value = tileDict[key];
                    if (false == value.IsEmpty)
                    {
                        // Compares absolute values: 4 beside -4 counts as a possible merge, while
                        // -4 beside -4, or 0 beside 0, does not.
                        if (Mathf.Abs(value.CurrentBlock.Num) == Mathf.Abs(currentTile.CurrentBlock.Num))
                        {
                            if(currentTile.CurrentBlock.Num <= 0 &&
                                value.CurrentBlock.Num <= 0)
                            {
                                // Nothing To Do
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Nothing To Do
                        }
                    }
                    else
                    {
                        // Nothing To Do
                    }                    
                }
                else
                {
                    // Nothing To Do
                }

                key = new Vector2(currentTile.location.x, currentTile.location.y + 1);
                if (tileDict.ContainsKey(key))
                {
                    var value = tileDict[key];
                    if (false == value.IsEmpty)
                    {
                        if (Mathf.Abs(value.CurrentBlock.Num) == Mathf.Abs(currentTile.CurrentBlock.Num))
                        {
                            if (currentTile.CurrentBlock.Num <= 0 &&
                                value.CurrentBlock.Num <= 0)
                            {
                                // Nothing To Do
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Nothing To Do
                        }
                    }
                    else
                    {
                        // Nothing To Do
                    }
                }
                else
                {
                    // Nothing To Do
                }
            }
        }

        // No mergeable pair was found. The flag stays true until the next check or move plan
        // resets it.
        isGameOverState = true;
        return true;
    }

    /// <summary>
    /// Occupied tiles in tileDict enumeration order. MoveNMergeBlock regroups and sorts them, so
    /// that order does not matter there.
    /// </summary>
    private List<Tile> GetHasBlockTileList()
    {
        List<Tile> tileList = new List<Tile>();

        var enumerator = tileDict.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var tile = enumerator.Current.Value;

            if (false == tile.IsEmpty)
            {
                tileList.Add(tile);
            }
            else
            {
                // Nothing To Do
            }
        }
        return tileList;
    }

    /// <summary>
    /// Returns a new list on each call, so callers can change it without touching tileDict.
    /// </summary>
    public List<Tile> GetAllTiles()
    {
        return tileDict.Values.ToList();
    }

    /// <summary>
    /// Ascending by row (location.y); used to order Up and Down lines.
    /// </summary>
    private static int SortRow(Tile a, Tile b)
    {
        var aRow = (int)a.location.y;
        var bRow = (int)b.location.y;

        if(aRow < bRow)
        {
            return -1;
        }
        else if(aRow > bRow)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Ascending by column (location.x); used to order Left and Right lines.
    /// </summary>
    private static int SortCol(Tile a, Tile b)
    {
        var aCol = (int)a.location.x;
        var bCol = (int)b.location.x;

        if (aCol < bCol)
        {
            return -1;
        }
        else if (aCol > bCol)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// A row or column matches when all four tiles hold blocks with the same Num. Each match starts
    /// its own missile coroutine, so one move can fire several lines; only the first advances the turn.
    /// </summary>
    private bool CheckMatchLine()
    {
        bool canCheckMatchLine = false;

        // fire tiles
        var etr = tileByRowDict.GetEnumerator();
        // Rows are checked before columns. A block in both a matching row and a matching column is
        // in both coroutines and fires twice.
        while(etr.MoveNext())
        {
            var currentTileList = etr.Current.Value;

            bool canMatch = true;
            // lastBlockNum starts at 0 but is only compared from the second tile on, after the
            // first tile has set it.
            int lastBlockNum = 0;
            for (int i = 0; i < currentTileList.Count; i++)
            {
                var tile = currentTileList[i];

                // Any empty tile rules the whole line out.
                if(true == tile.IsEmpty)
                {
                    canMatch = false;
                    break;
                }
                else
                {
                    if(i != 0)
                    {
                        if(tile.CurrentBlock != null && tile.CurrentBlock.Num != lastBlockNum)
                        {
                            canMatch = false;
                            break;
                        }
                    }
                    else
                    {
                        // Nothing To Do
                    }
                }

                if (tile.CurrentBlock != null)
                {
                    lastBlockNum = tile.CurrentBlock.Num;
                }
            }

            if(true == canMatch)
            {
                StartCoroutine(GuidedMissileFireCoroutine(currentTileList, canCheckMatchLine == false));
                canCheckMatchLine = true;
            }
            else
            {
                // Nothing To Do
            }
        }

        etr = tileByColumnDict.GetEnumerator();
        while (etr.MoveNext())
        {
            var currentTileList = etr.Current.Value;

            bool canMatch = true;
            int lastBlockNum = 0;
            for (int i = 0; i < currentTileList.Count; i++)
            {
                var tile = currentTileList[i];

                if (true == tile.IsEmpty)
                {
                    canMatch = false;
                    break;
                }
                else
                {
                    if (i != 0)
                    {
                        if (tile.CurrentBlock != null && tile.CurrentBlock.Num != lastBlockNum)
                        {
                            canMatch = false;
                            break;
                        }
                    }
                    else
                    {
                        // Nothing To Do
                    }
                }

                if (tile.CurrentBlock != null)
                {
                    lastBlockNum = tile.CurrentBlock.Num;
                }
            }

            if (true == canMatch)
            {
                StartCoroutine(GuidedMissileFireCoroutine(currentTileList, canCheckMatchLine == false));
                canCheckMatchLine = true;
            }
            else
            {
                // Nothing To Do
            }
        }
        
        return canCheckMatchLine;
    }

    private void On_Input_Drag(Notification notification)
    {
        // The payload must carry a MoveDirection under "direction". The result is not used because
        // MoveNMergeBlock sends its own plan or triggers the game-over fire itself.
        MoveDirection direction = (MoveDirection)notification.userInfo["direction"];
        if(true == MoveNMergeBlock(direction))
        {
            // Noting To Do
        }
        else
        {
            // Nothing To Do
        }
    }

    private void On_BlockManager_AllBlockMoveEnded(Notification notification)
    {
        // A matched line hands the turn to its coroutine; with no match the turn advances here.
        if(true == CheckMatchLine())
        {
            // Noting To Do
        }
        else
        {
            SceneSingleton<GameManager>.Instance.NextTurn();
        }
    }

    /// <summary>
    /// Lights the effect on every block in the line, waits 0.4 s, then fires one missile per block
    /// at a random enemy. With no enemies the turn still advances where advanceTurn is set. If the
    /// enemies die during the wait, it exits without calling NextTurn.
    /// </summary>
    private IEnumerator GuidedMissileFireCoroutine(List<Tile> fireTiles, bool advanceTurn)
    {
        // The list is read once. The count check after the wait looks at this same list object, so
        // it sees enemies removed from it during the wait.
        var enemyList = SceneSingleton<EnemyManager>.Instance.curCore.enemyList;
        if(null != enemyList && enemyList.Count > 0)
        {
            {
                GameSceneSound.Instance.playSound(EGameSceneSound.LineMatch);
            }


            for (int i = 0; i < fireTiles.Count; i++)
            {
                var tile = fireTiles[i];
                var block = tile.CurrentBlock;

                // Each block's effect is shown at alpha 0 and faded to 1 over 0.35 s, which
                // finishes just before the 0.4 s wait ends.
                block.guidedMissileEffect.gameObject.SetActive(true);
                block.guidedMissileEffect.alpha = 0;
                TweenAlpha.Begin(block.guidedMissileEffect.gameObject, 0.35f, 1, 0);
            }

            yield return new WaitForSeconds(0.4f);

            if (null != enemyList && enemyList.Count > 0)
            {
                for (int i = 0; i < fireTiles.Count; i++)
                {
                    var tile = fireTiles[i];

                    // Each block picks its own random enemy, so several missiles can target the
                    // same one.
                    var ranIndex = Random.Range(0, enemyList.Count);
                    var enemy = enemyList[ranIndex];

                    // The block is read from the tile after the wait, not from the first pass.
                    SceneSingleton<MissileManager>.Instance.FireGuidedMissile(tile.CurrentBlock, enemy);
                    var block = tile.CurrentBlock;
                    // The 0.2 s fade-out is paired with deactivating the effect object after the
                    // same 0.2 s.
                    TweenAlpha.Begin(block.guidedMissileEffect.gameObject, 0.2f, 0, 0);
                    StartCoroutine(BlockGuidedMissileEffectOff(block, 0.2f));
                }
            }
            else
            {
                yield break;
            }
        }
        else
        {
            // Nothing To Do
        }

        if (advanceTurn)
        {
            SceneSingleton<GameManager>.Instance.NextTurn();
        }
    }

    /// <summary>
    /// Delays deactivation by t so the fade started alongside it can finish first.
    /// </summary>
    private IEnumerator BlockGuidedMissileEffectOff(Block block, float t)
    {
        yield return new WaitForSeconds(t);
        block.guidedMissileEffect.gameObject.SetActive(false);

        yield break;
    }
}
