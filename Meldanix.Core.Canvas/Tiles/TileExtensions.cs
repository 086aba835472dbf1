/*
 * Converts tile models into admin tiles and answers grid-placement questions for a set of tiles.
 * Placement treats a tile as covering its own row and also the row below it when it is a list tile
 * or a hard-linked tile whose target admin tile is large. GetTileAt applies that rule to one cell.
 * GetNextAvailableCell scans the grid row by row with GetTileAt to find the first free cell, and
 * for a large tile it also needs the cell below to be free.
 */
using Meldanix.Core;
using Meldanix.Common.Core.Model.Tile;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Canvas.Tiles
{
    internal static class TileExtensions
    {
        internal static AdminTile ToAdminTile(this Meldanix.Common.Core.Model.Tile.TileModel tile)
        {
            // Createdtime is the local time of this conversion, not a value taken from the source
            // tile.
            var backingAdminTile = new AdminTile
            {
                TileId = tile.TileId,
                Title = tile.Title,
                Description = tile.Description,
                TileType = tile.TileType,
                Color = tile.Color,
                Createdtime = DateTime.Now,
                Flags = tile.Flags,
                Column = tile.Column,
                Row = tile.Row
            };
            // Parameters are appended after the object initializer, into the CustomParameters
            // collection the new AdminTile already holds.
            backingAdminTile.CustomParameters.AddRange(tile.Parameters);
            return backingAdminTile;
        }

        /// <summary>
        /// Returns the first tile that is not severed and covers (row, col), or null. Example: a
        /// ListTile stored at row 3, column 1 is returned for both (3, 1) and (4, 1).
        /// </summary>
        internal static ITile GetTileAt(this IEnumerable<ITile> tiles, Session session, int row, int col)
        {
            return tiles.FirstOrDefault(tile => isColumnMatch(tile, col)
                                                && isRowMatch(session, tile, row)
                                                && !tile.IsSevered);
        }

        private static bool isColumnMatch(ITile tile, int col)
        {
            return tile.Column == col;
        }

        private static bool isRowMatch(Session session, ITile tile, int row)
        {
            if (tile.Row == row)
                return true;

            // Builds a typed TileBase only so its runtime type can be tested; the stored Row stays
            // on the ITile.
            TileBase tileBase = TileRepositoryBase.CreateUninitialized(tile);
            if (tileBase is HardLinkedTile)
            {
                // with a hardlinked tile that is large, offsets the tiles under it
                return (tile.Row == (row - 1)) && IsHardLinkedTileLarge(session, tileBase as HardLinkedTile);
            }
            
            // with a list tile, offsets the tiles under it
            return (tile.Row == (row - 1)) && TileRepositoryBase.CreateUninitialized(tile) is ListTile;
        }

        /// <summary>
        /// Determines if the supplied tile is a hardlink to a tile that exists
        /// </summary>
        /// <param name="session">Session in context</param>
        /// <param name="tile">tile item to examine</param>
        /// <returns>True if hardlinked tileid exists, false otherwise</returns>
        public static bool HardLinkTileExists(Session session, HardLinkedTile tile)
        {
            // The hard link's target admin tile id is held as the "tileid" parameter.
            long tileid = Convert.ToInt64(tile.Parameters["tileid"]);
            TileGroupRepository tileRep = new TileGroupRepository(session);
            // Existence is checked against the session's cached admin tiles, not the database.
            return tileRep.AdminTileByGroupCache.GetTile(tileid) != null;
        }

        private static bool IsHardLinkedTileLarge(Session session, HardLinkedTile tile)
        {
            long tileid = Convert.ToInt64(tile.Parameters["tileid"]);

            TileGroupRepository tileRep = new TileGroupRepository(session);
            return tileRep.IsAdminTileLarge(tileid, session);
        }

        /// <summary>
        /// Returns (0, 0) for an empty set. Otherwise it scans rows 0..availableRow and columns
        /// 0..availableCol and returns the first free cell; failing that, (availableRow + 1, 0).
        /// Example: tiles at (0,0), (0,1) and (0,2), none tall, give availableRow 0 and
        /// availableCol 2; every cell in row 0 is taken, so (1, 0) is returned.
        /// </summary>
        public static TileRepository.Cell GetNextAvailableCell(this Session session, IEnumerable<ITile> items, bool isLarge)
        {
            // Materialised once because the tiles are enumerated many times below.
            var tiles = items as ITile[] ?? items.ToArray();
            if (!tiles.Any())
                return new TileRepository.Cell(0, 0);

            var orderedTiles = tiles.OrderBy(t => t.Row).ThenBy(t => t.Column);

            // availableRow is the lowest row any tile covers, counting the extra row of tall
            // tiles.
            long availableRow = orderedTiles.Max(t =>
            {
                TileBase tile = TileRepositoryBase.CreateUninitialized(t);
                bool hasMultipleRowsWhereOne = false;
                // A hard-linked tile counts as tall only when its target exists and is large.
                if (tile is HardLinkedTile)
                {
                    // is there a hardlinked tile set?
                    hasMultipleRowsWhereOne = HardLinkTileExists(session, tile as HardLinkedTile) &&
                        IsHardLinkedTileLarge(session, tile as HardLinkedTile);
                }
                else
                    hasMultipleRowsWhereOne = (tile is ListTile);

                return hasMultipleRowsWhereOne ? (t.Row + 1) : t.Row;
            });

            long availableCol = orderedTiles.Max(t => t.Column);

            // At least columns 0 to 2 are always scanned, even when tiles use fewer columns.
            if (availableCol < 2)
                availableCol = 2;
          
            for (var i = 0; i <= availableRow; i++)
            {
                for (var j = 0; j <= availableCol; j++)
                {
                    var cell = new TileRepository.Cell(i, j);
                    if (orderedTiles.GetTileAt(session, cell.Row, cell.Col) == null)
                    {
                        var nextCell = new TileRepository.Cell(cell.Row + 1, cell.Col);
                        // A large tile needs this cell and the one below it free. Example: with a
                        // ListTile at (0,0) and a tile at (0,1), the scan reaches (0,2), finds
                        // (1,2) empty and returns (0,2).
                        if (!isLarge || orderedTiles.GetTileAt(session, nextCell.Row, nextCell.Col) == null)
                            return cell;
                    }
                }
            }

            return new TileRepository.Cell(((int)availableRow) + 1, 0);
        }
    }
}
