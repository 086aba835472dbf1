using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.Tile;
using Meldanix.Core.Canvas.Tiles;
using Meldanix.Workflow.Shared;

using static Meldanix.Core.Canvas.Tiles.TileExtensions;
using static Meldanix.Core.Canvas.Tiles.TileRepository;
using static Meldanix.Core.Canvas.Tiles.TileRepositoryBase;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Provides methods to work with Tiles.
    /// </summary>
    public class TileModule : Module
    {
        private const string HARD_LINKED_TILE_PARAMETER_STRING = "tileid";
        private readonly TileRepository _tileRepository;
        private readonly TileDataAccess _dataAccess;
        private TileRepository TileRepository => _tileRepository;
        private TileDataAccess DataAccess => _dataAccess;

        public TileModule(Session session) : base(session)
        {
            _tileRepository = new TileRepository(session);
            _dataAccess = new TileDataAccess(session.DataSourceName);
        }

        /// <summary>
        /// Creates a <see cref="PersonalTile" /> from an <see cref="ITile" />
        /// </summary>
        /// <param name="tile">The tile model</param>
        /// <returns>A <see cref="PersonalTile" /> representing the tile model.</returns>
        public TileBase CreatePersonalTile(ITile tile)
        {
            PersonalTile personalTile = new PersonalTile()
            {
                UserId = Session.User.ID,
                TileType = tile.TileType,
                Title = tile.Title,
                Description = tile.Description,
                Color = tile.Color,
                Row = tile.Row,
                Column = tile.Column,
            };

            var uninitializedTile = TileRepository.CreateAndInitialize(personalTile);
            TileRepository.CreatePersonalTile(personalTile);
            return uninitializedTile;
        }


        /// <summary>
        /// Severs the specified tile.
        /// </summary>
        /// <param name="tileID">The tile identifier.</param>
        public void SeverTile(long tileID)
        {
            TileRepository.SeverTile(tileID);
        }


        /// <summary>
        /// Retrieves a single administrator tile for rendering.
        /// </summary>
        /// <param name="tileId">The tile ID of the tile to retrieve.</param>
        /// <returns>The configured <see cref="AdminTileModel">administrator tile</see>.</returns>
        public AdminTileModel GetAdminTile(long tileId)
        {
            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);
            AdminTile adminTile = tileGroupRepository.AdminTileByGroupCache.GetTile(tileId);
            if (adminTile == null)
            {
                return null;
            }
            TileBase nonPersistentTile = TileRepository.CreateAndInitialize(adminTile);
            return AdminTileModel.FromTileModel(adminTile.TileGroupId, nonPersistentTile.ToModel());
        }


        /// <summary>
        /// Refreshes a single tile for rendering.
        /// </summary>
        /// <param name="tileId">The tile ID of the tile to retrieve.</param>
        /// <param name="flavor">The tile flavor</param>
        /// <returns>A <see cref="TileBase"/></returns>
        public TileBase RefreshTile(long tileId, TileFlavor flavor)
        {
            if (flavor is TileFlavor.Personal || flavor is TileFlavor.Linked)
            {
                return TileRepository.RefreshTile(tileId);
            }
            else if (flavor is TileFlavor.Admin)
            {
                return TileRepository.RefreshAdminTile(tileId);
            }

            return null;
        }

        /// <summary>
        /// Gets the user's uninitialized personal tiles to be used for the default layout
        /// </summary>
        /// <param name="tiles"> List of uninitialized tiles</param>
        /// <param name="hardLinkedTargetIds"> TileIDs of existing, hard linked admin tiles</param>
        public void GetUserTilesForDefaultLayout(out List<TileBase> tiles, out HashSet<long> hardLinkedTargetIds)
        {
            hardLinkedTargetIds = new HashSet<long>();
            tiles = new List<TileBase>();

            var tileDefinitions = TileRepository.GetUninitializedTilesForDefaultLayout();
            foreach (var tileDefinition in tileDefinitions)
            {
                var personalTile = tileDefinition;
                if (personalTile.TileType == TileType.AdministratorLinked)
                {
                    personalTile = convertHardLinkedTileToPersonalTile(personalTile, hardLinkedTargetIds);
                    if (personalTile.IsSevered)
                    {
                        continue;
                    }
                }

                var tile = TileRepository.CreateAndInitialize(personalTile);
                if (tile != null)
                {
                    tiles.Add(tile);
                }
            }
        }

        private PersonalTile convertHardLinkedTileToPersonalTile(PersonalTile personalTile,
                                                                                          HashSet<long> hardLinkedTargetIds)
        {
            var adminTileID = Convert.ToInt64(personalTile.CustomParameters[HARD_LINKED_TILE_PARAMETER_STRING]);
            var adminTile = TileRepository.GetUninitializedAdminTileModel(personalTile);

            if (adminTile == null)
            {
                personalTile.TileType = TileType.UnsupportedLinkedAdministratorTile;
                personalTile.IsValid = false;
                return personalTile;
            }

            if (adminTile.UpdatedTime > personalTile.UpdatedTime)
            {
                //Handle case where they severed but then the test case changed to invalid, and now flips back to valid
                if (personalTile.IsSevered &&
                    personalTile.CustomParameters.ContainsKey(HARD_LINKED_TILE_PARAMETER_STRING))
                {
                    var tileId = Convert.ToInt64(personalTile.CustomParameters[HARD_LINKED_TILE_PARAMETER_STRING]);
                    var isValid = DataAccess.GetAdminTileByIdForPersonalPage(Session.User.ID, tileId) !=
                                  null;
                    if (isValid)
                    {
                        personalTile.IsSevered = false;
                        personalTile.UpdatedTime = DateTime.Now;
                        var cell = this.Session.GetNextAvailableCell(
                            DataAccess.GetPersonalTilesForDefaultLayout(Session.User.ID),
                            TileRepositoryBase.IsTileLarge(adminTile.TileType));
                        personalTile.Row = cell.Row;
                        personalTile.Column = cell.Col;
                        DataAccess.UpdatePersonalTile(personalTile);
                    }
                }
            }

            hardLinkedTargetIds.Add(adminTileID);
            personalTile.TileType = adminTile.TileType;
            personalTile.CustomParameters.AddRange(adminTile.Parameters);
            personalTile.Flavor = TileFlavor.Linked;
            return personalTile;
        }

        /// <summary>
        /// Deletes the specified tile.
        /// </summary>
        /// <param name="tileId">The tile identifier.</param>
        public void DeleteTile(long tileId)
        {
            PersonalTile tile = TileRepository.GetPersonalTile(tileId);
            if (tile.UserId != Session.User.ID)
            {
                throw new InvalidOperationException("Cannot delete a tile owned by another user.");
            }

            if (tile.TileType == TileType.AdministratorLinked)
            {
                if (tile.CustomParameters.ContainsKey(HARD_LINKED_TILE_PARAMETER_STRING))
                {
                    long adminTileID = Convert.ToInt64(tile.CustomParameters[HARD_LINKED_TILE_PARAMETER_STRING]);
                    if (DataAccess.GetAdminTileByIdForPersonalPage(Session.User.ID, adminTileID) == null)
                    {
                        DataAccess.DeletePersonalTile(tileId);
                        return;
                    }
                }

                SeverTile(tileId);
            }
            else
            {
                DataAccess.DeletePersonalTile(tileId);
            }
        }


        /// <summary>
        /// Deletes the administrator tile, if the currently logged in user has permissions.
        /// </summary>
        /// <param name="tileId">The id of the administrator tile to delete.</param>
                /// <exception cref="NotSupportedException">The exception thrown when the current user does not have permissions to delete administrator tiles.</exception>
        public void DeleteAdminTile(long tileId)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.PerformAdminWebTasks))
            {
                throw new NotSupportedException("Unable to delete administrator tile.");
            }

            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);
            tileGroupRepository.DeleteAdminTile(tileId);
        }

        /// <summary>
        /// Moves the specified tile.
        /// </summary>
        /// <param name="tileID">The ID of the tile to move.</param>
        /// <param name="newRow">The new row.</param>
        /// <param name="newColumn">The new column.</param>
        public void MoveTile(long tileID, long newRow, long newColumn)
        {
            TileRepository.MoveTile(tileID, newRow, newColumn);
        }

        /// <summary>
        /// Moves the specified administrator tile.
        /// </summary>
        /// <param name="tileId">The id of the tile to move.</param>
        /// <param name="newRow">The new row.</param>
        /// <param name="newColumn">The new column.</param>
                /// <exception cref="NotSupportedException">The exception thrown when the current user does not have permissions to move administrator tiles.</exception>
        public void MoveTemplateTile(long tileId, long newRow, long newColumn)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.PerformAdminWebTasks))
            {
                throw new NotSupportedException("Unable to move administrator tile.");
            }
            TileRepository.MoveTemplateTile(tileId, newRow, newColumn);
        }

        /// <summary>
        /// Adds a personal tile.
        /// </summary>
        /// <param name="tileModels">Collection of tile models</param>
        /// <param name="UseDefaults">Does not change tile size, row, or column</param>
        /// <returns>TileIDs of added tiles</returns>
        public Meldanix.Common.Core.ModelListBase<TileModel> AddPersonalTiles(IEnumerable<TileModel> tileModels, Boolean UseDefaults = true)
        {
            PersonalTileList availableTileModels = DataAccess.GetPersonalTilesForDefaultLayout(Session.User.ID);
            Meldanix.Common.Core.ModelListBase<TileModel> addedTiles = new Meldanix.Common.Core.ModelListBase<TileModel>();
            foreach (TileModel tile in tileModels)
            {
                if (UseDefaults)
                {
                    Cell cell = this.Session.GetNextAvailableCell(availableTileModels, IsTileLarge(tile.TileType));
                    tile.Row = cell.Row;
                    tile.Column = cell.Col;
                }
                tile.UserId = Session.User.ID;
                tile.LayoutId = 0;

                var currentTitle = string.Empty;
                if(tile.TileType is TileType.UnsupportedLinkedAdministratorTile)
                {
                    currentTitle = tile.Title;
                }

                PersonalTile personalTile = new PersonalTile(tile, copyTileId: false);
                var uninitializedTile = TileRepository.CreateAndInitialize(personalTile);
                if(UseDefaults)
                {
                    personalTile.Color = uninitializedTile.DefaultColor;
                }
                DataAccess.AddPersonalTile(personalTile);
                availableTileModels.Add(personalTile);
                TileModel model = new TileModel(personalTile.TileId, personalTile.TileType);
                if (currentTitle.IsNotNullOrEmpty())
                {
                    model.Title = currentTitle;
                }
                else
                {
                    model.Title = personalTile.Title;
                }
                addedTiles.Add(model);
            }
            return addedTiles;
        }

        /// <summary>
        /// Creates a <see cref="PersonalTile" /> from an <see cref="AdminTileModel" />.
        /// </summary>
        /// <param name="adminTileModel">The associated administrator tile model.</param>
        /// <returns>A <see cref="PersonalTile" /> representing the administrator tile model.</returns>
        public TileBase CreatePersonalTileFromAdminTileModel(TileModel adminTileModel)
        {
            PersonalTile personalTile = new PersonalTile()
            {
                TileLayoutId = 0,
                UserId = Session.User.ID,
                TileType = TileType.AdministratorLinked,
                Title = adminTileModel.Title,
                Description = adminTileModel.Description,
                Color = adminTileModel.Color,
                Flavor = TileFlavor.Linked,
            };

            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);
            AdminTile adminTile = tileGroupRepository.AdminTileByGroupCache.GetTile(adminTileModel.TileId);
            if (adminTile != null)
            {
                personalTile.IsTitleOverridden = adminTile.IsTitleOverridden;
                personalTile.IsDescriptionOverriden = adminTile.IsDescriptionOverriden;
            }
            personalTile.CustomParameters.Add(HARD_LINKED_TILE_PARAMETER_STRING, adminTileModel.TileId.ToString());

            var hardLinkedTile = initializePlaceAndCreatePersonalTile(personalTile, useDefaultColor: false);

            if (hardLinkedTile is HardLinkedTile)
            {
                // See if there is personal tile that matches the admin tile
                long existingLinkedPersonalTileId = DataAccess.GetPersonalTileIdForAdminTile(
                    adminTileModel.TileId, Session.User.ID);
                if (existingLinkedPersonalTileId < 1)
                {
                    DataAccess.AddPersonalTile(personalTile);

                    var gridSettings = UserGridSettings.GetGridSettings(Session,
                        adminTileModel.Flavor.ToString(),
                        adminTileModel.TileId.ToString());

                    if (gridSettings != null)
                    {
                        UserGridSettings.WriteGridSettings(Session,
                            personalTile.Flavor.ToString(),
                            personalTile.TileId.ToString(),
                            gridSettings);
                    }
                }
                else
                {
                    // The personal tile is pointing to an admin tile that has overridden information
                    // This personal tile information is the same as the admin tile info otherwise
                    personalTile.TileId = existingLinkedPersonalTileId;
                }

                personalTile.TileType = adminTileModel.TileType;
                personalTile.CustomParameters.AddRange(adminTileModel.Parameters);
                return TileRepository.CreateAndInitialize(personalTile);
            }

            return hardLinkedTile;
        }

        private TileBase initializePlaceAndCreatePersonalTile(PersonalTile personalTile, bool useDefaultColor = true)
        {
            var uninitializedTile = TileRepository.CreateAndInitialize(personalTile);
            if (useDefaultColor == true)
            {
                personalTile.Color = uninitializedTile.DefaultColor;
            }

            var isLarge = uninitializedTile is ListTile;
            TileRepository.PlaceInNextAvailableCell(personalTile, isLarge);
            return uninitializedTile;

        }

        /// <summary>
        /// Renames the specified tile.
        /// </summary>
        /// <param name="tileID">The ID of the tile to rename.</param>
        /// <param name="newTitle">The new title.</param>
        public void RenameTile(long tileID, String newTitle)
        {
            TileRepository.RenameTile(tileID, newTitle);
        }

        /// <summary>
        /// Renames the specified administrator tile.
        /// </summary>
        /// <param name="tileId">The ID of the administrator tile to rename.</param>
        /// <param name="newTitle">The new title.</param>
                /// <exception cref="NotSupportedException">The exception thrown when the current user does not have permissions to rename administrator tiles.</exception>
        public void RenameTemplateTile(long tileId, string newTitle)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.PerformAdminWebTasks))
            {
                throw new NotSupportedException("Unable to rename administrator tile.");
            }

            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);
            AdminTile adminTile = tileGroupRepository.AdminTileByGroupCache.GetTile(tileId);

            if (adminTile != null)
            {
                string currentTitle = adminTile.Title;
                adminTile.Title = newTitle;
                adminTile.IsTitleOverridden = true;
                DataAccess.UpdateTemplateTile(adminTile, false);
                tileGroupRepository.AdminTileByGroupCache.UpdateAdminTile(adminTile);

                long personalTileId = DataAccess.GetPersonalTileIdForAdminTile(adminTile.TileId, Session.User.ID);
                if (personalTileId > 0)
                {
                    PersonalTile personalTile = TileRepository.GetPersonalTile(personalTileId);
                    if (personalTile.Title == currentTitle)
                    {
                        personalTile.Title = adminTile.Title;
                        personalTile.IsTitleOverridden = adminTile.IsTitleOverridden;
                        DataAccess.UpdatePersonalTile(personalTile);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the color of the tile.
        /// </summary>
        /// <param name="tileID">The ID of the tile to update.</param>
        /// <param name="color">The new color for the tile.</param>
        public void UpdateTileColor(long tileID, TileColor color)
        {
            PersonalTile personalTile = TileRepository.GetPersonalTile(tileID);
            if (personalTile.UserId != Session.User.ID)
            {
                throw new InvalidOperationException("Cannot change color of a tile owned by another user.");
            }
            personalTile.Color = color;
            TileRepository.UpdateTile(personalTile);
        }

        /// <summary>
        /// Updates the color of the template tile.
        /// </summary>
        /// <param name="tileId">The ID of the template tile to update.</param>
        /// <param name="color">The new color for the tile.</param>
                /// <exception cref="NotSupportedException">The exception thrown when the current user does not have permissions to update administrator tiles.</exception>
        public void UpdateTemplateTileColor(long tileId, TileColor color)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.PerformAdminWebTasks))
            {
                throw new NotSupportedException("Unable to modify administrator tile color.");
            }

            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);
            AdminTile adminTile = tileGroupRepository.AdminTileByGroupCache.GetTile(tileId);

            if (adminTile != null)
            {
                TileColor currentColor = adminTile.Color;
                adminTile.Color = color;
                DataAccess.UpdateTemplateTile(adminTile, false);
                tileGroupRepository.AdminTileByGroupCache.UpdateAdminTile(adminTile);

                long personalTileId = DataAccess.GetPersonalTileIdForAdminTile(adminTile.TileId, Session.User.ID);
                if (personalTileId > 0)
                {
                    PersonalTile personalTile = TileRepository.GetPersonalTile(personalTileId);
                    if (personalTile.Color == currentColor)
                    {
                        personalTile.Color = adminTile.Color;
                        DataAccess.UpdatePersonalTile(personalTile);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the tile.
        /// </summary>
        /// <param name="tileModel"></param>
        public void UpdateTile(TileModel tileModel)
        {
            TileRepository tileRepository = new TileRepository(Session);
            PersonalTile oldTile = tileRepository.GetPersonalTile(tileModel.TileId);
            if (oldTile.UserId != Session.User.ID)
            {
                throw new InvalidOperationException("Cannot update a tile owned by another user.");
            }
            PersonalTile newTile = new PersonalTile(tileModel, copyTileId: true);

            if (oldTile.Title != newTile.Title || oldTile.IsTitleOverridden)
            {
                newTile.IsTitleOverridden = true;
            }

            if (oldTile.Description != newTile.Description || oldTile.IsDescriptionOverriden)
            {
                newTile.IsDescriptionOverriden = true;
            }

            DataAccess.UpdatePersonalTile(newTile);
        }

        /// <summary>
        /// Updates the Templated Personal tile if the title description or color changed.
        /// </summary>
        /// <param name="tileModel"></param>
        public void UpdateTemplatedPersonalTile(TileModel tileModel)
        {
            SeverTile(tileModel.TileId);
        }

        /// <summary>
        /// Adds a new personal tile by copying its settings from the existing template, and severing it.
        /// </summary>
        /// <param name="templatedPersonalTile"></param>
        /// <returns>The new personal tile.</returns>
        public TileModel SeverAndCreatePersonal(TileModel templatedPersonalTile)
        {
            this.SeverTile(templatedPersonalTile.TileId);
            long adminTileId = templatedPersonalTile.GetCustomParameter(HARD_LINKED_TILE_PARAMETER_STRING, 0L);
            AdminTileModel adminTile = this.GetAdminTile(adminTileId);
            if (adminTile == null)
            {
                throw new InvalidOperationException($"The administrator tile does not exist.  AdminTileId: {adminTileId}");
            }
            templatedPersonalTile.TileType = adminTile.TileType;            
            Meldanix.Common.Core.ModelListBase<TileModel> newTileResults = AddPersonalTiles(templatedPersonalTile.AsEnumerable(), UseDefaults: false);
            templatedPersonalTile.TileId = newTileResults[0].TileId;
            return templatedPersonalTile;
        }

        ///<summary>
        /// Updates an administrator tile.
        /// </summary>
        /// <param name="tileModel">The config data for the tile to be updated.</param>
        /// <param name="customParametersChanged">True if the custom parameters stored on the model differ from what's stored in the database.</param>
        /// <exception cref="NotSupportedException">The exception thrown when the current user does not have permissions to update administrator tiles.</exception>
        public void UpdateTemplateTile(AdminTileModel tileModel, bool customParametersChanged)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.PerformAdminWebTasks))
            {
                throw new NotSupportedException("Unable to update administrator tile.");
            }
            TileGroupRepository tileGroupRepository = new TileGroupRepository(Session);

            AdminTile oldAdminTile = tileGroupRepository.AdminTileByGroupCache.GetTile(tileModel.TileId);
            AdminTile newAdminTile = tileModel.ToAdminTile();

            if (oldAdminTile.Title != tileModel.Title || oldAdminTile.IsTitleOverridden)
            {
                newAdminTile.IsTitleOverridden = true;
            }

            if (oldAdminTile.Description != tileModel.Description || oldAdminTile.IsDescriptionOverriden)
            {
                newAdminTile.IsDescriptionOverriden = true;
            }
            DataAccess.UpdateTemplateTile(newAdminTile, customParametersChanged);
            tileGroupRepository.AdminTileByGroupCache.UpdateAdminTile(tileModel);

            // Update admin tile override features
            long personalTileId = DataAccess.GetPersonalTileIdForAdminTile(newAdminTile.TileId, Session.User.ID);
            if (personalTileId > 0)  // if no record exist, the query will return 0
            {
                PersonalTile personalTile = TileRepository.GetPersonalTile(personalTileId);
                bool needsUpdate = false;
                if (personalTile.Title == oldAdminTile.Title) // user must not change it yet.
                {
                    personalTile.Title = newAdminTile.Title;
                    personalTile.IsTitleOverridden = newAdminTile.IsTitleOverridden;
                    needsUpdate = true;
                }
                if (personalTile.Description == oldAdminTile.Description) // user must not change it yet.
                {
                    personalTile.Description = newAdminTile.Description;
                    personalTile.IsDescriptionOverriden = newAdminTile.IsDescriptionOverriden;
                    needsUpdate = true;
                }
                if (personalTile.Color == oldAdminTile.Color) // user must not change it yet.
                {
                    personalTile.Color = newAdminTile.Color;
                    needsUpdate = true;
                }
                if (needsUpdate)
                {
                    DataAccess.UpdatePersonalTile(personalTile);
                }
            }

            Session.Cache.RemoveItem(CacheKey.AdminTileListGrouped, true);
            Session.Cache.RemoveItem(CacheKey.AdminTileListFlat, true);
        }


        /// <summary>
        /// Gets the tile preview.
        /// </summary>
        /// <param name="model">The tile being configured.</param>
        /// <returns>An initialized, non-persistent tile, for the purpose of tile preview.  Null if the tile cannot be found or initialized.</returns>
                /// <exception cref="NotSupportedException">The exception thrown when the current user does not have permissions to retrieve tile preview data.</exception>
        public TileBase GetTilePreview(TileModel model)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.PerformAdminWebTasks))
            {
                throw new NotSupportedException("Unable to retrieve tile preview data.");
            }
            var adminTile = model.ToAdminTile();
            TileBase tilePreview = TileRepository.CreateAndInitialize(adminTile);

            return tilePreview;
        }

    }
}
