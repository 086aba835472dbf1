using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Tile;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// The public tile repository, for tile apis and TileModule.
    /// </summary>
    public class TileRepository : TileRepositoryBase
    {
        private const string HARD_LINKED_TILE_PARAMETER_STRING = "tileid";

        internal TileRepository(Session session) : base(session)
        {
        }

        internal TileBase RefreshTile(long tileId)
        {
            PersonalTile tile = TileDataAccess.GetPersonalTileById(tileId);
            TileBase refreshedTileBase = null;

            if (tile.TileType == TileType.AdministratorLinked)
            {
                // Get the admin tile
                long adminTileId = Convert.ToInt64(tile.CustomParameters[HARD_LINKED_TILE_PARAMETER_STRING]);
                TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);    
                AdminTile uninitialzedTile = tileGroupRepository.AdminTileByGroupCache.GetTile(adminTileId);
                if (uninitialzedTile == null)
                {
                    return null;
                }
                refreshedTileBase = CreateUninitialized(uninitialzedTile);
                var adminTileModel = AdminTileModel.FromTileModel(uninitialzedTile.TileGroupId, refreshedTileBase.ToModel());

                tile.TileType = adminTileModel.TileType;
                tile.CustomParameters.AddRange(adminTileModel.Parameters);
                tile.Flavor = TileFlavor.Linked;
            }
            refreshedTileBase = base.CreateAndInitialize(tile);

            return refreshedTileBase;
        }

        /// <summary>
        /// Returns admin tile
        /// </summary>
        internal TileBase RefreshAdminTile(long tileId)
        {
            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);
            AdminTile adminTile = tileGroupRepository.AdminTileByGroupCache.GetTile(tileId);            
            return base.CreateAndInitialize(adminTile);
        }

        /// <summary>
        /// Returns an uninitialized list of personal tiles
        /// </summary>
        internal PersonalTileList GetUninitializedTilesForDefaultLayout()
        {
            return TileDataAccess.GetPersonalTilesForDefaultLayout(Session.User.ID);
        }

        /// <summary>
        /// Deletes the provided personal tile.
        /// </summary>
        /// <param name="data">The data.</param>
        internal void DeleteTile(PersonalTile data)
        {
            TileDataAccess.Delete(data);
        }

        /// <summary>
        /// Deletes the specified tile.
        /// </summary>
        /// <param name="tileID">The tile ID.</param>
        internal void DeleteTile(long tileID)
        {
            PersonalTile tileData = TileDataAccess.GetPersonalTileById(tileID);
            if (tileData.UserId != Session.User.ID)
            {
                throw new InvalidOperationException("Cannot delete a tile owned by another user.");
            }

            if(tileData.TileType == TileType.AdministratorLinked)
            {
                SeverTile(tileID);
            }
            else
            {
                TileDataAccess.DeletePersonalTile(tileData.TileId);
            }
        }

        /// <summary>
        /// Moves the specified tile.
        /// </summary>
        /// <param name="tileID">The ID of the tile to move.</param>
        /// <param name="newRow">The new row.</param>
        /// <param name="newColumn">The new column.</param>
        internal void MoveTile(long tileID, long newRow, long newColumn)
        {
            PersonalTile tileData = TileDataAccess.GetPersonalTileById(tileID);
            if (tileData.UserId != Session.User.ID)
            {
                throw new InvalidOperationException("Cannot move a tile owned by another user.");
            }
            TileDataAccess.Move(tileData, newRow, newColumn);
        }

        /// <summary>
        /// Moves the specified administrator tile
        /// </summary>
        /// <param name="tileId">The ID of the tile to move.</param>
        /// <param name="newRow">The new row.</param>
        /// <param name="newColumn">The new column.</param>
        internal void MoveTemplateTile(long tileId, long newRow, long newColumn)
        {
            AdminTile tileData = TileDataAccess.GetAdminTileByIdForConfiguration(tileId);
            TileDataAccess.MoveTemplateTile(tileData, newRow, newColumn);
            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);
            Session.Cache.RemoveItem(CacheKey.AdminTileListGrouped, true);
            Session.Cache.RemoveItem(CacheKey.AdminTileListFlat, true);
        }

        private AdminTileModel toAdminTileModel(AdminTile adminTile)
        {
            var tileModel = new AdminTileModel
            {
                TileId = adminTile.TileId,
                Title = adminTile.Title,
                Description = adminTile.Description,
                TileGroupId = adminTile.TileGroupId,
                Color = adminTile.Color,
                CreatedTime = adminTile.Createdtime,
                Flags = adminTile.Flags,
                Column = adminTile.Column,
                Row = adminTile.Row,
            };

            return tileModel;
        }

        /// <summary>
        /// Creates a personal tile.
        /// </summary>
        /// <param name="personalTile">Tile model</param>
        internal void CreatePersonalTile(PersonalTile personalTile)
        {
            TileDataAccess.AddPersonalTile(personalTile);
        }

        /// <summary>
        /// Renames the specified tile.
        /// </summary>
        /// <param name="tileID">The tile ID.</param>
        /// <param name="newTitle">The new title.</param>
        internal void RenameTile(long tileID, String newTitle)
        {
            PersonalTile tileData = TileDataAccess.GetPersonalTileById(tileID);
            if (tileData.UserId != Session.User.ID)
            {
                throw new InvalidOperationException("Cannot rename a tile owned by another user.");
            }
            TileDataAccess.Rename(tileData, newTitle);
        }

        /// <summary>
        /// Gets the tile data from the tile ID.
        /// </summary>
        /// <param name="tileID">The tile ID of the personal tile to fetch.</param>
        /// <returns>The personal tile data for the given tile ID.</returns>
        internal PersonalTile GetPersonalTile(long tileID)
        {
            return TileDataAccess.GetPersonalTileById(tileID);
        }

        /// <summary>
        /// Retrieves a single administrator tile for rendering.
        /// </summary>
        /// <param name="tileID">The tile ID of the tile to retrieve.</param>
        /// <returns>The configured <see cref="AdminTileModel">administrator tile</see>.</returns>
        internal AdminTileModel GetAdminTile(long tileID)
        {
            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);
            AdminTile adminTile = tileGroupRepository.AdminTileByGroupCache.GetTile(tileID);
            TileBase nonPersistentTile = CreateAndInitialize(adminTile);
            if (nonPersistentTile == null)
            {
                return null;
            }
            return AdminTileModel.FromTileModel(adminTile.TileGroupId, nonPersistentTile.ToModel());
        }

        /// <summary>
        /// Retrieves a single administrator tile for rendering.
        /// </summary>
        /// <param name="tile">The tile ID of the tile to retrieve.</param>
        /// <returns>The configured <see cref="AdminTileModel">administrator tile</see>.</returns>
        internal AdminTileModel GetUninitializedAdminTileModel(PersonalTile tile)
        {
            AdminTileModel AdminTileModel = null;
            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);

            AdminTile uninitializedTile = tileGroupRepository.AdminTileByGroupCache.GetTile(Convert.ToInt64(tile.CustomParameters[HARD_LINKED_TILE_PARAMETER_STRING]));
            if (uninitializedTile != null)
            {
                TileBase tb = CreateUninitialized(uninitializedTile);
                AdminTileModel = AdminTileModel.FromTileModel(uninitializedTile.TileGroupId, tb.ToModel());
            }

            return AdminTileModel;
        }

        /// <summary>
        /// Updates the tile.
        /// </summary>
        /// <param name="tile"></param>
        internal void UpdateTile(PersonalTile tile)
        {
            TileDataAccess.UpdatePersonalTile(tile);
        }

        /// <summary>
        /// Places the in next available cell.
        /// </summary>
        /// <param name="tileData">The tile data.</param>
        /// <param name="isLarge">Determines whether to use the small tile grid(false) or the large list tile grid(true)</param>
        internal void PlaceInNextAvailableCell(PersonalTile tileData, bool isLarge)
        {
            PersonalTileList availableTileModels = TileDataAccess.GetPersonalTilesForDefaultLayout(Session.User.ID);
            Cell cell = this.Session.GetNextAvailableCell(availableTileModels, isLarge);

            tileData.Row = cell.Row;
            tileData.Column = cell.Col;
        }

        /// <summary>
        /// Severs the specified tile.
        /// </summary>
        /// <param name="tileID">The tile identifier.</param>
        internal void SeverTile(long tileID)
        {
            var tile = TileDataAccess.GetPersonalTileById(tileID);
            if (tile.UserId != Session.User.ID)
            {
                throw new InvalidOperationException("Cannot sever a tile owned by another user.");
            }
            tile.IsSevered = true;
            TileDataAccess.UpdatePersonalTile(tile);
        }

        internal class Cell
        {
            public Cell(int row, int col)
            {
                Row = row;
                Col = col;
            }

            public int Row { get; private set; }

            public int Col { get; private set; }

            public override bool Equals(object obj)
            {
                if (Object.ReferenceEquals(obj, null))
                {
                    return false;
                }

                if (Object.ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (obj.GetType() != typeof(Cell))
                {
                    return false;
                }

                return equals(obj as Cell);
            }

            private bool equals(Cell other)
            {
                if (Object.ReferenceEquals(other, null))
                {
                    return false;
                }

                if (Object.ReferenceEquals(this, other))
                {
                    return true;
                }

                return other.Row == this.Row && other.Col == this.Col;
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    int hash = this.Row;
                    hash = (hash * 397) ^ this.Col;
                    return hash;
                }
            }

            public static bool operator ==(Cell left, Cell right)
            {
                return Object.Equals(left, right);
            }

            public static bool operator !=(Cell left, Cell right)
            {
                return !Object.Equals(left, right);
            }
        }
    }
}
