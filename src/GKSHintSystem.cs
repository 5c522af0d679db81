/*
 * Groups the board's normal, uninfected tiles into chains of the same type for hints.
 * IsolateAvailableTiles records their grid positions. FetchAllChainCombos then repeatedly takes
 * the first remaining position and flood-fills through selectable neighbours of the same tile
 * type. It stores the reached positions as one list in possibles and removes them from the pool.
 * clue holds the tiles reached in the current chain and also serves as the visited set.
 * AssignPointsValue and ReorderClue score clue tiles by their clue neighbours and rebuild the
 * order as a walk starting from the least-connected tile.
 */
using UnityEngine;
using System.Collections.Generic;


public class GKSHintSystem : MonoBehaviour
{
    /// <summary>
    /// One list per chain attempt; the list stays empty when the start tile is special or the pool
    /// has dropped below MinTiles.
    /// </summary>
    List<List<MPosition>> possibles;
    List<MPosition> all_positions;
    List<GKSTile> clue;

    /// <summary>
    /// Runs the two passes in this order because FetchAllChainCombos consumes the all_positions
    /// pool that IsolateAvailableTiles builds.
    /// </summary>
    public List<GKSTile> GetBestHint()
    {
        IsolateAvailableTiles();
        FetchAllChainCombos();

        return (null);
    }

    void IsolateAvailableTiles()
    {
        all_positions = new List<MPosition>();

        GKSTile tile;
        GKSTile[,] grid = GKSJewelsPanel.grid;

        int x = grid.GetLength(0), y = grid.GetLength(1);
        for (int a = 0; a < x; a++)
        {
            for (int b = 0; b < y; b++)
            {
                tile = grid[a, b];

                if (null == tile || tile.isInfected || tile.tile_type.TileType != DBTypes.TILES.eTileType.NORMAL)
                {
                    continue;
                }

                all_positions.Add(new MPosition(tile.grid_index_col, tile.grid_index_row));
            }
        }
    }

    void FetchAllChainCombos()
    {
        possibles = new List<List<MPosition>>();

        // Terminates because each FetchAClueChain call removes at least its start position or
        // clears the pool.
        while (all_positions.Count > 0)
        {
            FetchAClueChain();
        }
    }

    void FetchAClueChain()
    {
        clue = new List<GKSTile>();
        List<MPosition> positions = new List<MPosition>();

        // Added before the early exits, which therefore leave an empty entry behind.
        possibles.Add(positions);

        // Once fewer positions remain than DB.GAMEDATA[0].MinTiles, the pool is emptied, which
        // ends the loop in FetchAllChainCombos.
        if (all_positions.Count < DB.GAMEDATA[0].MinTiles)
        {
            all_positions.Clear();
            return;
        }

        GKSTile tile = GKSJewelsPanel.grid[all_positions[0].col, all_positions[0].row];
        if (null == tile || tile.isSpecial)
        {
            all_positions.RemoveAt(0);
            return;
        }

        int count = 0;
        // Only positions reached through neighbours are collected; the start tile is not added
        // unless a neighbour leads back to it, so it is removed on its own below.
        MPosition start = all_positions[0];
        _FetchAChain(ref count, tile, ref positions);
        
        // Removing the reached positions means each tile belongs to at most one chain.
        for (int j = 0; j < positions.Count; j++)
        {
            all_positions.Remove(positions[j]);
        }
        all_positions.Remove(start);
    }

    /// <summary>
    /// Gathers selectable neighbours of the same type that are not yet in clue, adds their number
    /// to count, and recurses through each. A neighbour's position is recorded only if it is still
    /// in the pool.
    /// </summary>
    private void _FetchAChain(ref int count, GKSTile tile, ref List<MPosition> positions)
    {
        List<GKSTile> surrounding = tile.SurroundingTiles();
        List<GKSTile> temp = new List<GKSTile>();
        if (surrounding.Count == 0)
        {
            return;
        }

        foreach (GKSTile temptile in surrounding)
        {
            if (GKSJewelsPanel.Instance.__validateTileAsSelectable(temptile)
                && temptile.tile_type == tile.tile_type
                && !clue.Contains(temptile))
            {
                temp.Add(temptile);
            }
        }

        count += temp.Count;

        foreach (GKSTile temptile in temp)
        {
            // Checked again because the recursive call for an earlier tile in temp may already
            // have added this one to clue.
            if (!clue.Contains(temptile))
            {
                for (int a = 0; a < all_positions.Count; a++)
                {
                    if (all_positions[a].col == temptile.grid_index_col && all_positions[a].row == temptile.grid_index_row)
                    {
                        positions.Add(all_positions[a]);
                        break;
                    }
                }

                clue.Add(temptile);
                _CountClueChain(ref count, temptile, ref positions);
            }
        }
    }

    /// <summary>
    /// Same walk as _FetchAChain, used for every level below the start tile; recursion depth can
    /// reach the length of the chain.
    /// </summary>
    private void _CountClueChain(ref int count, GKSTile tile, ref List<MPosition> positions)
    {
        List<GKSTile> surrounding = tile.SurroundingTiles();
        List<GKSTile> temp = new List<GKSTile>();
        if (surrounding.Count == 0)
        {
            return;
        }

        foreach (GKSTile temptile in surrounding)
        {
            if (GKSJewelsPanel.Instance.__validateTileAsSelectable(temptile)
                && temptile.tile_type == tile.tile_type
                && !clue.Contains(temptile))
            {
                temp.Add(temptile);
            }
        }

        count += temp.Count;

        foreach (GKSTile temptile in temp)
        {
            if (!clue.Contains(temptile))
            {
                for (int a = 0; a < all_positions.Count; a++)
                {
                    if (all_positions[a].col == temptile.grid_index_col && all_positions[a].row == temptile.grid_index_row)
                    {
                        positions.Add(all_positions[a]);
                        break;
                    }
                }
                clue.Add(temptile);
                _CountClueChain(ref count, temptile, ref positions);
            }
        }
    }

    /// <summary>
    /// Each clue tile adds 1 to itself and 1 to each of its eight neighbours that are in clue.
    /// Counters are never reset here, so repeated calls keep accumulating.
    /// </summary>
    void AssignPointsValue()
    {
        foreach(GKSTile a in clue)
        {
            a.clue_counter++;
            if (a.tileAbove != null && clue.Contains(a.tileAbove))
            {
                a.tileAbove.clue_counter++;
            }
            if (a.tileAboveLeft != null && clue.Contains(a.tileAboveLeft))
            {
                a.tileAboveLeft.clue_counter++;
            }
            if (a.tileAboveRight != null && clue.Contains(a.tileAboveRight))
            {
                a.tileAboveRight.clue_counter++;
            }
            if (a.tileBefore != null && clue.Contains(a.tileBefore))
            {
                a.tileBefore.clue_counter++;
            }
            if (a.tileAfter != null && clue.Contains(a.tileAfter))
            {
                a.tileAfter.clue_counter++;
            }
            if (a.tileBelowLeft != null && clue.Contains(a.tileBelowLeft))
            {
                a.tileBelowLeft.clue_counter++;
            }
            if (a.tileBelow != null && clue.Contains(a.tileBelow))
            {
                a.tileBelow.clue_counter++;
            }
            if (a.tileBelowRight != null && clue.Contains(a.tileBelowRight))
            {
                a.tileBelowRight.clue_counter++;
            }
        }
    }

    /// <summary>
    /// Starts from the tile with the lowest counter, the first one on ties. It then repeatedly
    /// moves the current tile to the new list and follows LowestSurroundingClue among the remaining
    /// tiles. Tiles the walk never reaches are left out when clue is replaced.
    /// </summary>
    void ReorderClue()
    {
        int minim = int.MaxValue;
        GKSTile st = null;
        for (int i = 0; i < clue.Count; i++)
        {
            if (clue[i].clue_counter < minim)
            {
                st = clue[i];
                minim = st.clue_counter;
            }
        }
        List<GKSTile> orderedClue = new List<GKSTile>();
        
        GKSTile tile = st;
        int tested = 0, property = clue.Count;
        // tested caps the walk at the original clue size, and a null from LowestSurroundingClue
        // ends it early.
        while (clue.Count > 0 && tested++ < property && (null != tile))
        {
            orderedClue.Add(tile);
            clue.Remove(tile);
            tile = tile.LowestSurroundingClue(clue);
        }

        clue = orderedClue;

        foreach(GKSTile a in clue)
        {
            Debug.LogWarning(a.name + " has points value " + a.clue_counter);
        }
    }
}
