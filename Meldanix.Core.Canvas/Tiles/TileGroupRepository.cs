/*
 * Keeps tile groups and their admin tiles in the session cache, on top of the base class's
 * TileDataAccess. One cache entry maps group ids to group models and is filled by LoadTileGroups.
 * Another maps group ids to admin tile lists, and a group's list is loaded from storage the first
 * time that group is built. Writes go to TileDataAccess first, then drop or edit the affected
 * cache entry. The constructor fills the group cache, so a new repository always starts with it
 * loaded.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Tile;
using Meldanix.Logging;

namespace Meldanix.Core.Canvas.Tiles
{
    internal class TileGroupRepository : TileRepositoryBase
    {
        public AdminTileGroupModelDictionary TileGroupsCache
        {
            get
            {
                AdminTileGroupModelDictionary tileGroupModels;
                // LoadTileGroups is passed to TryAddItem as the value source, and the cached
                // dictionary comes back through the out parameter.
                Session.Cache.TryAddItem(CacheKey.TileGroupCacheKey, LoadTileGroups, out tileGroupModels);
                return tileGroupModels;
            }
        }

        public TileGroupIdToAdminTileList AdminTileByGroupCache
        {
            get
            {
                object cache;
                // A new empty list is offered on every read; the cached value is cast with as, so
                // an entry of another type reads as null.
                TileGroupIdToAdminTileList defaultTileGroupIdToAdminTileList = new TileGroupIdToAdminTileList();
                Session.Cache.TryAddItem(CacheKey.TileGroupXAdminTileCacheKey, defaultTileGroupIdToAdminTileList, out cache);

                return cache as TileGroupIdToAdminTileList;
            }
        }

        internal TileGroupRepository(Session session) : base(session)
        {
            // Loading the group cache also fills the admin-tile cache for each group through
            // GetUninitializedAdminTileGroupModel.
            initializeTileGroupCache();
        }

        private void initializeTileGroupCache()
        {
            AdminTileGroupModelDictionary tileGroupModels;
            this.Session.Cache.TryAddItem(CacheKey.TileGroupCacheKey, LoadTileGroups, out tileGroupModels);
        }

        private AdminTileGroupModelDictionary LoadTileGroups()
        {
            AdminTileGroupModelDictionary dictionary = new AdminTileGroupModelDictionary();
            // Each stored group becomes one dictionary entry keyed by its TileGroupId.
            var tileGroups = this.TileDataAccess.GetTileGroups();
            foreach (TileGroup tileGroup in tileGroups)
            {
                AdminTileGroupModel tileGroupModel = GetUninitializedAdminTileGroupModel(tileGroup);
                dictionary.Add(tileGroup.TileGroupId, tileGroupModel);
            }

            return dictionary;
        }

        /// <summary>
        /// Sets the data source name first so NameLocalized can translate the title. The group's
        /// admin tiles are loaded from storage on first use and kept in AdminTileByGroupCache. Each
        /// tile is then copied and built uninitialized. A tile that throws is logged and left out,
        /// so the model can hold fewer tiles than the cached list.
        /// </summary>
        public AdminTileGroupModel GetUninitializedAdminTileGroupModel(TileGroup tileGroup)
        {
            tileGroup.DatasourceName = Session.DataSourceName;
            var tileGroupModel = new AdminTileGroupModel
            { 
                TileGroupId = tileGroup.TileGroupId, 
                TileGroupTitle = tileGroup.NameLocalized 
            };

            if (!AdminTileByGroupCache.ContainsKey(tileGroup.TileGroupId))
            {
                AdminTileList adminTileList = TileDataAccess.GetAdminTilesForGroup(tileGroup.TileGroupId);
                AdminTileByGroupCache.Add(tileGroup.TileGroupId, adminTileList);
            }
            AdminTileList tmp = AdminTileByGroupCache[tileGroup.TileGroupId];

            using(tileGroupModel.Tiles.PerformBulkModifications())
            {
                foreach (AdminTile adminTile in tmp)
                {
                    var modifiableTile = adminTile.CreateCopy();
                    TileBase priorTile = null;

                    try
                    {
                        priorTile = TileRepositoryBase.CreateUninitialized(modifiableTile);

                        AdminTileModel tmodel = AdminTileModel.FromTileModel(tileGroup.TileGroupId, priorTile.ToModel());
                        tmodel.CreatedTime = adminTile.Createdtime;
                        tmodel.UpdatedTime = adminTile.UpdatedTime;
                        tmodel.Flags = adminTile.Flags;
                        tileGroupModel.Tiles.Add(tmodel);
                        // Skips the invalid-marking step for tiles that were built and added.
                        continue;
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex);
                        ErrorViewerWriter.Write(0, string.Format("Unknown error loading tile with ID {0}.", modifiableTile.TileId));
                    }

                    // priorTile is set only after CreateUninitialized succeeded, so a failure
                    // inside it leaves nothing to mark.
                    if (priorTile != null)
                        priorTile.MarkInvalid("STR_UC_INVALID_TILE");
                }
            }

            return tileGroupModel;
        }

        internal AdminTileGroupModel InsertTileGroup(TileGroup tileGroup)
        {
            this.TileDataAccess.Insert(tileGroup);
            var adminTileGroupModel = new AdminTileGroupModel(tileGroup.ToElement());
            
            // Dropping the dictionary makes the next TileGroupsCache read reload every group,
            // including the new one.
            Session.Cache.RemoveItem(CacheKey.TileGroupCacheKey);

            return adminTileGroupModel;
        }

        public bool IsAdminTileLarge(long tileId, Session session)
        {
            // An id missing from the cached admin tiles counts as not large.
            var adminTile = AdminTileByGroupCache.GetTile(tileId);
            if (adminTile == null)
            {
                return false;
            }
            
            return IsTileLarge(adminTile.TileType);
        }

        public TileGroup GetTileGroup(long tileGroupID)
        {
            // Builds a TileGroup from the cached model's backing element, taking its id and title.
            return new TileGroup(TileGroupsCache[tileGroupID]);
        }

        internal void GetTileGroupsForUser(out TileGroupList tileGroupList, out TileGroupXUserGroupList tileGroupXUserGroupList)
        {
            TileDataAccess.GetTileGroupsForUser(this.Session.User.ID, out tileGroupList, out tileGroupXUserGroupList);
        }

        public void UpdateTileGroup(AdminTileGroupModel adminTileGroupModel)
        {
            // The update runs on a sustained connection, and the cache is dropped only after it
            // completes.
            using (TileDataAccess.ObtainSustainedConnection())
            {
                TileGroup tileGroup = new TileGroup(adminTileGroupModel);
                TileDataAccess.UpdateTileGroup(tileGroup);
            }
            Session.Cache.RemoveItem(CacheKey.TileGroupCacheKey);
        }

        public void DeleteTileGroup(long tileGroupId)
        {
            TileDataAccess.DeleteTileGroup(tileGroupId);
            // Edits the cached dictionary directly instead of dropping it.
            TileGroupsCache.Remove(tileGroupId);
        }

        public void DeleteAdminTile(long tileId)
        {
            // The group dictionary is dropped, and the tile is also removed from the cached
            // per-group admin tile lists.
            TileDataAccess.DeleteAdminTile(tileId);
            Session.Cache.RemoveItem(CacheKey.TileGroupCacheKey);
            AdminTileByGroupCache.RemoveTile(tileId);
        }
        
        public TileGroupUserGroupConfiguration GetTileGroupUserGroupConfiguration(long tileGroupId)
        {
            TileGroupXUserGroupList tileGroupAssignedUserGroups = TileDataAccess.GetTileGroupXUserGroupList(tileGroupId);
            UserGroupList allUserGroups = UserGroup.GetUserGroups(Session);

            var result = new TileGroupUserGroupConfiguration();
            // Every user group lands in exactly one list. Assigned groups keep their stored flags,
            // and unassigned ones are offered with View as the default flags.
            foreach (var userGroup in allUserGroups)
            {
                TileGroupXUserGroup contained = tileGroupAssignedUserGroups.Find(tileGroupId, userGroup.ID);
                if (contained != null)
                {
                    var newConfig = new UserGroupConfiguration 
                    {
                        Name = userGroup.Name,
                        UserGroupId = userGroup.ID, 
                        Flags = contained.Flags
                    };
                    result.AssignedUserGroups.Add(newConfig);
                }
                else
                {
                    var newConfig = new UserGroupConfiguration 
                    { 
                        Name = userGroup.Name,
                        UserGroupId = userGroup.ID, 
                        Flags = (long)TilePermissions.View
                    };
                    result.AvailableUserGroups.Add(newConfig);
                }
            }
            return result;
        }

        public void UpdateTileGroupUserGroups(long tileGroupID, ModelListBase<UserGroupConfiguration> userGroupConfig)
        {
            // All existing mappings are deleted before inserting, so an empty list leaves the
            // group with no user groups.
            TileDataAccess.DeleteUserGroupsFromTileGroup(tileGroupID);
            foreach (UserGroupConfiguration pair in userGroupConfig)
            {
                TileDataAccess.InsertTileGroupUserGroup(tileGroupID, pair);
            }
        }
    }
}
