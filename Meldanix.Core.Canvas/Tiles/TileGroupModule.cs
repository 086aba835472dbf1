/*
 * Exposes tile-group operations for one session, passing storage and caching to a
 * TileGroupRepository. Most public methods first require the AccessTileGroupXML privilege and
 * throw NotSupportedException without it. The two GetUninitializedAdminTileGroupModel and
 * GetTileGroupsForUser variants skip that check. Group models are read from the session cache and
 * have their Tiles refilled from the cached admin tiles. Writes that add tiles drop both
 * tile-group cache entries so the next read reloads them. The per-user view merges personal tiles
 * with the groups the user must see.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Tile;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Public;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Localization;

namespace Meldanix.Core.Canvas.Tiles
{
    public class TileGroupModule : Module
    {
        /// <summary>
        /// Created once in the constructor with this module's session and reused by every method.
        /// </summary>
        private TileGroupRepository _tileGroupRepository;

        private TileGroupRepository TileGroupRepository
        {
            get { return _tileGroupRepository; }
        }

        public TileGroupModule(Session session) : base(session)
        {
            _tileGroupRepository = new TileGroupRepository(session);
        }

        /// <summary>
        /// Rebuilds the Tiles of the cached group model in place, so later readers of that cache
        /// entry see initialized tiles. Each admin tile is copied before initialization, so the
        /// cached admin tile objects are left unchanged. Created time, updated time and flags come
        /// from the cached admin tile.
        /// </summary>
        public AdminTileGroupModel GetInitializedAdminTileGroupModel(long tileGroupId)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to access tile group.");
            }

            var tileGroup = TileGroupRepository.TileGroupsCache[tileGroupId];
            var adminTileList = TileGroupRepository.AdminTileByGroupCache[tileGroupId];

            // The clear and the refill run inside one bulk-modification scope of the Tiles
            // collection.
            using (tileGroup.Tiles.PerformBulkModifications())
            {
                tileGroup.Tiles.Clear();

                foreach (var adminTile in adminTileList)
                {
                    var tile = TileGroupRepository.CreateAndInitialize(adminTile.CreateCopy());
                    var newModel = AdminTileModel.FromTileModel(tileGroupId, tile.ToModel());
                    newModel.CreatedTime = adminTile.Createdtime;
                    newModel.UpdatedTime = adminTile.UpdatedTime;
                    newModel.Flags = adminTile.Flags;
                    tileGroup.Tiles.Add(newModel);
                }
            }

            return tileGroup;
        }

        /// <summary>
        /// Same rebuild as GetInitializedAdminTileGroupModel, but the tiles are built uninitialized
        /// and no privilege is checked.
        /// </summary>
        public AdminTileGroupModel GetUninitializedAdminTileGroupModel(long tileGroupId)
        {
            var tileGroup = TileGroupRepository.TileGroupsCache[tileGroupId];
            var adminTileList = TileGroupRepository.AdminTileByGroupCache[tileGroupId];

            using (tileGroup.Tiles.PerformBulkModifications())
            {
                tileGroup.Tiles.Clear();

                foreach (var adminTile in adminTileList)
                {
                    TileBase tile = TileRepositoryBase.CreateUninitialized(adminTile.CreateCopy());
                    var newModel = AdminTileModel.FromTileModel(tileGroupId, tile.ToModel());
                    newModel.CreatedTime = adminTile.Createdtime;
                    newModel.UpdatedTime = adminTile.UpdatedTime;
                    newModel.Flags = adminTile.Flags;
                    tileGroup.Tiles.Add(newModel);
                }
            }

            return tileGroup;
        }

        /// <summary>
        /// Returns lightweight entries carrying only the id and title of each cached group.
        /// </summary>
        public ModelListBase<AdminTileGroupModelSkeleton> GetAdminTileGroupModels()
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to retrieve tile groups.");
            }

            var tileGroupModels = TileGroupRepository.TileGroupsCache;
            var result = new ModelListBase<AdminTileGroupModelSkeleton>();
            foreach (var tileGroup in tileGroupModels.Values)
            {
                result.Add(new AdminTileGroupModelSkeleton(tileGroup.TileGroupId, tileGroup.TileGroupTitle));
            }
            return result;
        }

        /// <summary>
        /// First loads the user's personal tiles and the set of admin tile ids they already
        /// represent. A group with no mapping whose permissions equal View exactly is added to
        /// requiredTileGroups. Otherwise, a user with CanEditAndHideInMyTiles gets each group tile
        /// not yet in adminTileIDs turned into a personal tile in myTiles. A user without that
        /// privilege gets the group added as required.
        /// </summary>
        public void GetTileGroupsForUser(out TileGroupList requiredTileGroups, out List<TileBase> myTiles)
        {
            TileModule tileModule = new TileModule(Session);
            HashSet<long> adminTileIDs;
            tileModule.GetUserTilesForDefaultLayout(out myTiles, out adminTileIDs);

            TileGroupList tileGroups;
            TileGroupXUserGroupList tileGroupXUserGroupList;
            TileGroupRepository.GetTileGroupsForUser(out tileGroups, out tileGroupXUserGroupList);

            TileGroupRepository tgRepository = new TileGroupRepository(Session);
            requiredTileGroups = new TileGroupList();

            foreach (TileGroup tileGroup in tileGroups)
            {
                // Permissions are compared for equality, so a mapping whose flags combine View
                // with other bits does not match.
                if (!tileGroupXUserGroupList.Any(tg => tg.TileGroupId == tileGroup.TileGroupId && tg.TilePermissions == TilePermissions.View))
                {
                    requiredTileGroups.Add(tgRepository.GetTileGroup(tileGroup.TileGroupId));
                }
                else
                {
                    if (User.AccessPermissions(Session, ClientPrivilege.CanEditAndHideInMyTiles))
                    {
                        foreach (var tile in GetUninitializedAdminTileGroupModel(tileGroup.TileGroupId).Tiles)
                        {
                            long tileId = tile.TileId;
                            if (!adminTileIDs.Contains(tileId))
                            {
                                TileBase myTile = tileModule.CreatePersonalTileFromAdminTileModel(tile);

                                // A null result from CreatePersonalTileFromAdminTileModel is
                                // skipped rather than added.
                                if (myTile != null)
                                {
                                    myTiles.Add(myTile);
                                }
                            }
                        }
                    }
                    else
                    {
                        requiredTileGroups.Add(tgRepository.GetTileGroup(tileGroup.TileGroupId));
                    }
                }
            }
        }

        public AdminTileGroupModel CreateTileGroup(string name)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to create tile group.");
            }

            TileGroup tileGroup = new TileGroup { Name = name };
            // Delegates to the TileGroup overload, which checks the privilege again and enforces
            // unique names.
            return CreateTileGroup(tileGroup);
        }

        public AdminTileGroupModel CreateTileGroup(TileGroup tileGroup)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to create tile group.");
            }

            // Throws DuplicateNameException when a cached group already has this exact title. The
            // cached titles are the localized names set by the repository.
            if (tileGroupExists(tileGroup.Name))
            {
                throw new DuplicateNameException("A Tile Group with that name already exists.");
            }
            return TileGroupRepository.InsertTileGroup(tileGroup);
        }

        private bool tileGroupExists(string title)
        {
            return TileGroupRepository.TileGroupsCache.Any(g => g.Value.TileGroupTitle == title);
        }

        /// <summary>
        /// Copies the listed fields only; UpdatedTime is left unset on the result.
        /// </summary>
        private AdminTileModel ToAdminTileModel(AdminTile adminTile)
        {
            return new AdminTileModel()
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
                Flavor = adminTile.Flavor
            };
        }

        /// <summary>
        /// For each group id, a fresh AdminTile is built from the model and initialized only to
        /// read its default color. It is then written to that group, and one result entry is added
        /// per id in the sequence.
        /// </summary>
        public AdminTileModelList AddTileToTileGroups(TileModel tileModel, IEnumerable<long> tileGroupIDs)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to add tile to tile groups.");
            }

            TileDataAccess tileDataAccess = new TileDataAccess(Session.DataSourceName);
            var result = new AdminTileModelList();

            foreach (var id in tileGroupIDs)
            {
                TileGroup tileGroup = this.TileGroupRepository.GetTileGroup(id);
                AdminTile adminTile = new AdminTile(tileModel, false);
                TileBase tile = TileGroupRepository.CreateAndInitialize(adminTile);
                adminTile.Color = tile.DefaultColor;
                adminTile.TileGroupId = id;
                var newAdminTile = tileDataAccess.AddTileToTileGroup(Session, adminTile, tileGroup);

                result.Add(ToAdminTileModel(newAdminTile));
            }

            // Both cache entries are dropped because the group list and the per-group admin tile
            // lists change.
            Session.Cache.RemoveItem(CacheKey.TileGroupCacheKey);
            Session.Cache.RemoveItem(CacheKey.TileGroupXAdminTileCacheKey);

            return result;
        }

        public void UpdateTileGroup(AdminTileGroupModel adminTileGroupModel)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to update tile group.");
            }
            // The repository writes the change and drops the cached group dictionary.
            TileGroupRepository.UpdateTileGroup(adminTileGroupModel);
        }

        public void DeleteTileGroup(long tileGroupId)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to delete tile group.");
            }
            // The repository deletes the group in storage and removes it from the cached
            // dictionary.
            TileGroupRepository.DeleteTileGroup(tileGroupId);
        }

        public TileGroupUserGroupConfiguration GetTileGroupUserGroupConfiguration(long tileGroupId)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to retrieve tile group user group data.");
            }

            // The result splits all user groups into those assigned to this group and those still
            // available.
            return TileGroupRepository.GetTileGroupUserGroupConfiguration(tileGroupId);
        }

        public void UpdateTileGroupUserGroups(long tileGroupID, ModelListBase<UserGroupConfiguration> userGroupConfig)
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.AccessTileGroupXML))
            {
                throw new System.NotSupportedException("Unable to update tile group user group data.");
            }

            // Replaces every existing user-group mapping of the group with the supplied list.
            TileGroupRepository.UpdateTileGroupUserGroups(tileGroupID, userGroupConfig);
        }

        /// <summary>
        /// Retrieves all tile groups for the current user
        /// </summary>
        public ModelListBase<AdminTileGroupModel> GetTileGroupsForUser()
        {
            // A "My Tiles" group with id 0 comes first when the user holds
            // CanEditAndHideInMyTiles. Each required group follows as a read-only copy with
            // initialized tiles, and required groups that end up with no tiles are left out.
            var result = new ModelListBase<AdminTileGroupModel>();

            TileGroupList requiredTileGroups;
            List<TileBase> myTiles;
            GetTileGroupsForUser(out requiredTileGroups, out myTiles);

            if (User.AccessPermissions(Session, ClientPrivilege.CanEditAndHideInMyTiles))
            {
                AdminTileGroupModel myTileGroup = new AdminTileGroupModel
                {
                    TileGroupTitle = Strings.GetString("STR_UC_PERSONAL_PAGE_MY_TILES"),
                    IsReadOnly = false
                };

                // Personal tiles are given tile group id 0, matching the personal group.
                myTileGroup.Tiles.AddRange(myTiles.Select(tile => AdminTileModel.FromTileModel(0, tile.ToModel())));
                result.Add(myTileGroup);
            }

            foreach (var tileGroup in requiredTileGroups)
            {
                AdminTileGroupModel cachedTileGroup = GetUninitializedAdminTileGroupModel(tileGroup.TileGroupId);
                // The user's read-only group is a new model, so the session's cached group keeps
                // its own tiles and stays editable for the admin reads.
                AdminTileGroupModel newTileGroup = new AdminTileGroupModel
                {
                    TileGroupId = cachedTileGroup.TileGroupId,
                    TileGroupTitle = cachedTileGroup.TileGroupTitle
                };
                // Iterates a snapshot of the cached group's tiles, not the live collection.
                var modifiableList = cachedTileGroup.Tiles.ToArray();

                foreach (var tile in modifiableList)
                {
                    tile.Clean();
                    AdminTile adminTile = new AdminTile(tile, true);
                    TileRepository tileRepository = new TileRepository(Session);
                    var newTile = new AdminTileModel(tileRepository.CreateAndInitialize(adminTile).ToModel().BackingElement);
                    // Each initialized copy is tagged with the group id it is shown under.
                    newTile.TileGroupId = newTileGroup.TileGroupId;
                    
                    newTileGroup.Tiles.Add(newTile);
                }

                newTileGroup.IsReadOnly = true;
                if (newTileGroup.Tiles.Count > 0)
                {
                    result.Add(newTileGroup);
                }
            }

            return result;
        }
    }
}
