/*
 * Reads and writes tile data in two parallel table families: group-level admin tiles
 * (tilegroupitems with tilegroupitemsparams and tilegroupitemsblob) and per-user personal tiles
 * (tilelayoutitems with tilelayoutitemsparams and tilelayoutitemsblob), plus tile groups and their
 * links to user groups. Joined queries return one row per tile-parameter pair, and private helpers
 * merge consecutive rows with the same tile id into one tile with a CustomParameters map.
 * Parameter values longer than 250 characters are stored as UTF-16 blobs, and the parameter row
 * keeps only the blob id. Every method that deletes parameter rows first removes the blobs those
 * rows point to, while the references can still be read. The add and update methods that write
 * tile and parameter rows together run inside a transaction scope and reach Commit only after
 * every insert succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core.Model.Tile;
using System.IO;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Most methods open a fresh DataOperation through NewDataOperation; the blob-deleting helpers
    /// instead receive the caller's operation, so their deletes run on it.
    /// </summary>
    public class TileDataAccess : DataAccessBase
    {
        /// <summary>
        /// Loads every tile of one group with its parameters from the group number, ordered by item
        /// number so the row merge sees each tile's rows together.
        /// </summary>
        private readonly IQuery _adminTileGroupQuery;
        /// <summary>
        /// Takes a user number, then an item number. It returns rows only when the user belongs to
        /// a user group linked to the tile's group, and repeats the parameter rows once per such
        /// link.
        /// </summary>
        private readonly IQuery _adminTileQueryForPersonalPage;
        /// <summary>
        /// Loads one admin tile by item number, with no user-group check.
        /// </summary>
        private readonly IQuery _adminTileQueryForConfig;
        /// <summary>
        /// Takes a layout number, then a user number, and orders by tile number so the
        /// personal-tile merge sees each tile's rows together.
        /// </summary>
        private readonly IQuery _personalTileFromLayoutAndUserNumQuery;
        /// <summary>
        /// Loads one personal tile by its tile number.
        /// </summary>
        private readonly IQuery _personalTileFromIdQuery;
        /// <summary>
        /// Uses an inner join, so only personal tiles that have at least one parameter row come
        /// back. It takes a user number, then a tile type.
        /// </summary>
        private readonly IQuery _hardLinkTileExistQuery;

        /// <summary>
        /// Builds each query once so it can run many times. The values later passed to ExecuteList
        /// fill the Equals.Value slots in the order they appear in the where clause, for example
        /// userId then tileId for the personal-page query.
        /// </summary>
        public TileDataAccess(string datasource)
            : base(datasource)
        {
            _adminTileGroupQuery = Select.Columns(tilegroupitemsparams.Columns.All, tilegroupitems.Columns.All)
                .From<tilegroupitems>()
                .LeftOuterJoin<tilegroupitemsparams>()
                .On.Column(tilegroupitems.Columns.TILEGROUPITEMNUM)
                    .Equals.Column(tilegroupitemsparams.Columns.TILEGROUPITEMNUM)
                .Where.Column(tilegroupitems.Columns.TILEGROUPNUM).Equals.Value
                .OrderAscendingBy.Column(tilegroupitems.Columns.TILEGROUPITEMNUM)
                .EndQuery;
            _adminTileQueryForPersonalPage = Select.Columns(tilegroupitemsparams.Columns.All, tilegroupitems.Columns.All)
                .From<tilegroupitems>()
                .LeftOuterJoin<tilegroupitemsparams>()
                .On.Column(tilegroupitems.Columns.TILEGROUPITEMNUM)
                    .Equals.Column(tilegroupitemsparams.Columns.TILEGROUPITEMNUM)
                .InnerJoin<tilegroup>()
                .On.Column(tilegroup.Columns.TILEGROUPNUM)
                    .Equals.Column(tilegroupitems.Columns.TILEGROUPNUM)
                .InnerJoin<tilegroupxusergroup>()
                .On.Column(tilegroupxusergroup.Columns.TILEGROUPNUM)
                    .Equals.Column(tilegroup.Columns.TILEGROUPNUM)
                .InnerJoin<usergroup>()
                .On.Column(usergroup.Columns.USERGROUPNUM)
                    .Equals.Column(tilegroupxusergroup.Columns.USERGROUPNUM)
                .InnerJoin<userxusergroup>()
                .On.Column(userxusergroup.Columns.USERGROUPNUM)
                    .Equals.Column(tilegroupxusergroup.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                .And.Column(tilegroupitems.Columns.TILEGROUPITEMNUM).Equals.Value
                .EndQuery;
            _adminTileQueryForConfig = Select.Columns(tilegroupitemsparams.Columns.All, tilegroupitems.Columns.All)
                .From<tilegroupitems>()
                .LeftOuterJoin<tilegroupitemsparams>()
                .On.Column(tilegroupitems.Columns.TILEGROUPITEMNUM)
                    .Equals.Column(tilegroupitemsparams.Columns.TILEGROUPITEMNUM)
                .Where.Column(tilegroupitems.Columns.TILEGROUPITEMNUM).Equals.Value
                .EndQuery;
            _personalTileFromLayoutAndUserNumQuery = Select.Columns(tilelayoutitemsparams.Columns.All, tilelayoutitems.Columns.All)
                .From<tilelayoutitems>()
                .LeftOuterJoin<tilelayoutitemsparams>()
                .On.Column(tilelayoutitems.Columns.TILENUM)
                    .Equals.Column(tilelayoutitemsparams.Columns.TILENUM)
                .Where.Column(tilelayoutitems.Columns.TILELAYOUTNUM).Equals.Value
                .And.Column(tilelayoutitems.Columns.USERNUM).Equals.Value
                .OrderAscendingBy.Column(tilelayoutitems.Columns.TILENUM)
                .EndQuery;
            _personalTileFromIdQuery = Select.Columns(tilelayoutitemsparams.Columns.All, tilelayoutitems.Columns.All)
                .From<tilelayoutitems>()
                .LeftOuterJoin<tilelayoutitemsparams>()
                .On.Column(tilelayoutitems.Columns.TILENUM)
                    .Equals.Column(tilelayoutitemsparams.Columns.TILENUM)
                .Where.Column(tilelayoutitems.Columns.TILENUM).Equals.Value
                .EndQuery;
            _hardLinkTileExistQuery = Select.Columns(tilelayoutitemsparams.Columns.All, tilelayoutitems.Columns.All)
                .From<tilelayoutitems>()
                .InnerJoin<tilelayoutitemsparams>()
                .On.Column(tilelayoutitems.Columns.TILENUM).Equals.Column(tilelayoutitemsparams.Columns.TILENUM)
                .Where.Column(tilelayoutitems.Columns.USERNUM).Equals.Value
                .And.Column(tilelayoutitems.Columns.TILETYPE).Equals.Value
                .EndQuery;
        }

        #region Tile Group

        /// <summary>
        /// Filters tilegroup on its number and returns a single TileGroup.
        /// </summary>
        internal TileGroup GetTileGroup(long tileGroupId)
        {
            var dataOperation = NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(tilegroup.Columns.TILEGROUPNUM, tileGroupId);
            return dataOperation.Select<TileGroup>(whereClause);
        }

        /// <summary>
        /// Builds no filter here; the only clause is ascending order by title.
        /// </summary>
        internal TileGroupList GetTileGroups()
        {
            var dataOperation = NewDataOperation();
            var orderClause = new OrderClause();
            orderClause.Add(tilegroup.Columns.TILEGROUPTITLE, OrderType.Ascending);
            WhereClause whereClause = null;
            return dataOperation.SelectList<TileGroupList>(whereClause, orderClause);
        }

        /// <summary>
        /// Creates both out lists before the query runs, so callers get empty lists rather than
        /// null when the user reaches no tile group.
        /// </summary>
        internal void GetTileGroupsForUser(long userId, out TileGroupList tileGroupList,
            out TileGroupXUserGroupList tileGroupXUserGroupList)
        {
            tileGroupList = new TileGroupList();
            tileGroupXUserGroupList = new TileGroupXUserGroupList();

            // The join chain tilegroup, link table, usergroup, userxusergroup yields one row per
            // link through which the user reaches a group, sorted by title.
            var aggrList = Select.Columns(tilegroup.Columns.All, tilegroupxusergroup.Columns.All)
                .From<tilegroup>()
                .InnerJoin<tilegroupxusergroup>()
                .On.Column(tilegroupxusergroup.Columns.TILEGROUPNUM)
                    .Equals.Column(tilegroup.Columns.TILEGROUPNUM)
                .InnerJoin<usergroup>()
                .On.Column(usergroup.Columns.USERGROUPNUM)
                    .Equals.Column(tilegroupxusergroup.Columns.USERGROUPNUM)
                .InnerJoin<userxusergroup>()
                .On.Column(userxusergroup.Columns.USERGROUPNUM)
                    .Equals.Column(usergroup.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                .OrderAscendingBy.Column(tilegroup.Columns.TILEGROUPTITLE)
                .EndQuery.ExecuteList(NewDataOperation(), userId);

            // A user in groups 3 and 7 that are both linked to tile group 12 produces two rows for
            // 12. The set lets 12 enter tileGroupList once, while both link rows still reach
            // tileGroupXUserGroupList.
            var added = new HashSet<long>();
            foreach (var aggn in aggrList)
            {
                var tg = aggn.GetDataObject<tilegroup>();
                if (!added.Contains(tg.tilegroupnum))
                {
                    tileGroupList.Add(new TileGroup(DataSourceName, tg));
                    added.Add(tg.tilegroupnum);
                }

                tileGroupXUserGroupList.Add(
                    new TileGroupXUserGroup(DataSourceName,
                        aggn.GetDataObject<tilegroupxusergroup>()));
            }
        }

        /// <summary>
        /// Loads the group's admin tiles and deletes each through DeleteAdminTile, so their blobs
        /// and parameter rows go too.
        /// </summary>
        internal void ClearTilesInGroup(long tileGroupId)
        {
            var whereClause = new WhereClause();
            whereClause.Add(tilegroupitems.Columns.TILEGROUPNUM, tileGroupId);
            var adminTileList = NewDataOperation().SelectList<AdminTileList>(whereClause);
            foreach (var adminTile in adminTileList)
            {
                DeleteAdminTile(adminTile.TileId);
            }
        }

        /// <summary>
        /// Writes only the title column; other fields set on tg are not saved.
        /// </summary>
        internal void UpdateTileGroup(TileGroup tg)
        {
            var dataOperation = NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(tilegroup.Columns.TILEGROUPNUM, tg.TileGroupId);
            dataOperation.Update(tg, whereClause, tilegroup.Columns.TILEGROUPTITLE);
        }

        /// <summary>
        /// Deletes in dependency order: user-group links first, then every tile with its parameters
        /// and blobs, then the group row itself.
        /// </summary>
        internal void DeleteTileGroup(long tileGroupId)
        {
            var dataOperation = NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(tilegroupxusergroup.Columns.TILEGROUPNUM, tileGroupId);
            dataOperation.Delete<TileGroupXUserGroup>(whereClause);

            ClearTilesInGroup(tileGroupId);

            dataOperation = NewDataOperation();
            whereClause = new WhereClause();
            whereClause.Add(tilegroup.Columns.TILEGROUPNUM, tileGroupId);
            dataOperation.Delete<TileGroup>(whereClause);
        }

        /// <summary>
        /// Copies only the user group id and the flags from the configuration into the new link
        /// row.
        /// </summary>
        internal void InsertTileGroupUserGroup(long tileGroupId, Meldanix.Common.Core.UserGroupConfiguration userGroupConfiguration)
        {
            var dataOperation = NewDataOperation();
            var tileGroupUserGroup = new TileGroupXUserGroup
            {
                TileGroupId = tileGroupId,
                UserGroupId = userGroupConfiguration.UserGroupId,
                Flags = userGroupConfiguration.Flags,
            };
            dataOperation.Insert(tileGroupUserGroup);
        }

        internal TileGroupXUserGroupList GetTileGroupXUserGroupList(long tileGroupId)
        {
            var dataOperation = NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(tilegroupxusergroup.Columns.TILEGROUPNUM, tileGroupId);
            return dataOperation.SelectList<TileGroupXUserGroupList>(whereClause);
        }
        
        /// <summary>
        /// Removes only the link rows; the group and its tiles stay.
        /// </summary>
        internal void DeleteUserGroupsFromTileGroup(long tileGroupId)
        {
            var dataOperation = NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(tilegroupxusergroup.Columns.TILEGROUPNUM, tileGroupId);
            dataOperation.Delete<tilegroupxusergroup>(whereClause);
        }

        #endregion

        #region Admin tile level 2
        
        /// <summary>
        /// Sets the group id, optionally chooses a free cell, inserts the tile, then inserts one
        /// parameter row per custom parameter, all inside one transaction scope. Any failed insert
        /// returns null before Commit is reached.
        /// </summary>
        public AdminTile AddTileToTileGroup(Session session, AdminTile adminTile, TileGroup tileGroup, bool placeInNextAvailable = true)
        {
            using (var transactionScope = ObtainTransactionScope())
            {
                adminTile.TileGroupId = tileGroup.TileGroupId;
                // When placeInNextAvailable is false, the caller's Row and Column are kept as
                // given.
                if (placeInNextAvailable)
                {
                    var tiles = GetAdminTilesForGroup(tileGroup.TileGroupId);
                    // The cell search is told a second row is available only when the tile's
                    // uninitialized repository form is a ListTile.
                    bool secondRowAvailable = TileRepositoryBase.CreateUninitialized(adminTile) is ListTile;
                    var cell = TileExtensions.GetNextAvailableCell(session, tiles, secondRowAvailable);
                    adminTile.Column = cell.Col;
                    adminTile.Row = cell.Row;
                }
                // The parameter rows below take adminTile.TileId, which is read after this insert.
                if(!NewDataOperation().Insert(adminTile))
                {
                    return null;
                }
                // This is a deferred query, so the foreach below builds each AdminTileParam as it
                // enumerates and mutates that same object before inserting it.
                var parameters = adminTile.CustomParameters
                    .Cast<KeyValuePair<string,string>>()
                    .Select(kvp => new AdminTileParam
                    {
                        AdminTileId = adminTile.TileId,
                        Key = kvp.Key,
                        Value = kvp.Value
                    }).Select(param => param);
                foreach (var param in parameters)
                {
                    // Values over 250 characters move to a blob. A 300-character value gets a
                    // BlobId and an empty Value, while a 250-character value stays inline.
                    if (param.Value.Length > 250)
                    {
                        param.BlobId = InsertBlob<tilegroupitemsblob>(param.Value);
                        param.Value = string.Empty;
                    }
                    if (!Insert(param))
                    {
                        return null;
                    }
                }
                transactionScope.Commit();
                return adminTile;
            }
        }
        /// <summary>
        /// Returns null when the tile does not exist or the user reaches it through no user group.
        /// Repeated rows from several memberships collapse into one tile.
        /// </summary>
        internal AdminTile GetAdminTileByIdForPersonalPage(long userId, long tileId)
        {
            var adminTileData = _adminTileQueryForPersonalPage.ExecuteList(
                NewDataOperation(), userId, tileId);
            return GetAdminTileFromDataObjectList(adminTileData).FirstOrDefault();
        }

        /// <summary>
        /// Uses the same merge as the personal-page lookup, but the query has no user filter.
        /// </summary>
        internal AdminTile GetAdminTileByIdForConfiguration(long tileId)
        {
            var adminTileData = _adminTileQueryForConfig.ExecuteList(
                NewDataOperation(), tileId);
            return GetAdminTileFromDataObjectList(adminTileData).FirstOrDefault();
        }

        /// <summary>
        /// Unlike the single-tile lookups, passes the group id so that each returned tile gets its
        /// TileGroupId set.
        /// </summary>
        internal AdminTileList GetAdminTilesForGroup(long tileGroupId)
        {
            var adminTileData = _adminTileGroupQuery.ExecuteList(
                NewDataOperation(), tileGroupId);
            return GetAdminTileFromDataObjectList(adminTileData, tileGroupId);
        }

        /// <summary>
        /// Rows must arrive grouped by tile id. A new AdminTile starts whenever the item number
        /// changes, so interleaved rows for two tiles would split one tile into several entries.
        /// </summary>
        private AdminTileList GetAdminTileFromDataObjectList(
            IEnumerable<AggregateDataObject> dataObjectList, long? tileGroupId = null)
        {
            AdminTileList adminTiles = new AdminTileList();
            AdminTile currentTile = null;
            foreach (var aggregate in dataObjectList)
            {
                tilegroupitems tgItem = aggregate.GetDataObject<tilegroupitems>();
                tilegroupitemsparams tgItemParam = aggregate.GetDataObject<tilegroupitemsparams>();
                if (currentTile == null || currentTile.TileId != tgItem.tilegroupitemnum)
                {
                    currentTile = new AdminTile(tgItem);
                    // The two single-tile lookups pass no group id, so TileGroupId stays as the
                    // AdminTile constructor left it.
                    if (tileGroupId != null)
                    {
                        currentTile.TileGroupId = tileGroupId.Value;
                    }
                    adminTiles.Add(currentTile);
                }
                // Skips the parameter side when its item number is not positive. A tile whose left
                // outer join found no parameter rows therefore stays in the list with an empty
                // map.
                if (tgItemParam.tilegroupitemnum > 0)
                {
                    // A positive blob number means the value lives in the blob table and the
                    // inline value column is not used.
                    var blobData = tgItemParam.obblobnum > 0
                        ? ReadBlob<tilegroupitemsblob>(tgItemParam.obblobnum)
                        : tgItemParam.tilelayoutparamvalue;
                    // Keeps the first value for a name, which absorbs the repeated parameter rows
                    // the personal-page query returns for users in several linked groups.
                    if (!currentTile.CustomParameters.ContainsKey(tgItemParam.tilelayoutparamname))
                    {
                        currentTile.CustomParameters.Add(tgItemParam.tilelayoutparamname, blobData);
                    }
                }
            }
            return adminTiles;
        }

        /// <summary>
        /// Exposes the base class's sustained connection to callers outside this class and returns
        /// its handle unchanged.
        /// </summary>
        public IDisposable ObtainSustainedConnection()
        {
            return base.ObtainSustainedConnection();
        }

        /// <summary>
        /// Deletes blob rows before parameter rows because the blob ids are read from the parameter
        /// rows. Reversing the order would find no references and leave the blobs behind.
        /// </summary>
        internal void DeleteAdminTile(long tileId)
        {
            // All three deletes run while the sustained-connection handle is held, and the handle
            // is disposed when the block ends.
            using (ObtainSustainedConnection())
            {
                var dataOperation = NewDataOperation();

                DeleteAdminTileBlobData(tileId, dataOperation);

                var whereClause = new WhereClause();
                whereClause.Add(tilegroupitemsparams.Columns.TILEGROUPITEMNUM, tileId);
                dataOperation.Delete<tilegroupitemsparams>(whereClause);

                whereClause = new WhereClause();
                whereClause.Add(tilegroupitems.Columns.TILEGROUPITEMNUM, tileId);
                dataOperation.Delete<tilegroupitems>(whereClause);
            }
        }

        /// <summary>
        /// Collects the blob numbers of the tile's parameter rows whose blob number is not zero,
        /// then deletes those blobs in one statement.
        /// </summary>
        private static void DeleteAdminTileBlobData(long adminTileId, DataOperation dataOperation)
        {
            var whereClause = new WhereClause();
            whereClause.Add(tilegroupitemsparams.Columns.TILEGROUPITEMNUM, adminTileId);
            whereClause.Add(tilegroupitemsparams.Columns.OBBLOBNUM, 0, Operator.NotEqual);
            var blobReferences = dataOperation.SelectList<AdminTileParamList>(whereClause);
            // Returning early keeps Delete from running with an empty where clause.
            if (blobReferences.Count <= 0)
            {
                return;
            }
            whereClause = new WhereClause();
            foreach (var param in blobReferences)
            {
                // Joins the conditions with Or, so blob numbers 5 and 9 give OBBLOBNUM = 5 OR
                // OBBLOBNUM = 9.
                whereClause.Add(tilegroupitemsblob.Columns.OBBLOBNUM, param.BlobId, Connector.Or);
            }
            dataOperation.Delete<tilegroupitemsblob>(whereClause);
        }
        #endregion

        /// <summary>
        /// Follows the AddTileToTileGroup steps for personal tiles, without cell placement, and
        /// reports failure as false instead of null. A failed insert returns before Commit.
        /// </summary>
        internal bool AddPersonalTile(PersonalTile personalTile)
        {
            using (var transactionScope = ObtainTransactionScope())
            {
                if (!Insert(personalTile))
                {
                    return false;
                }

                var parameters = personalTile.CustomParameters
                    .Cast<KeyValuePair<string, string>>()
                    .Select(kvp => new PersonalTileParam
                    {
                        TileId = personalTile.TileId,
                        Key = kvp.Key,
                        Value = kvp.Value,
                    }).Select(param => param);
                foreach (var param in parameters)
                {
                    // Uses the same 250-character threshold as admin tiles, but writes the blob to
                    // the personal blob table.
                    if (param.Value.Length > 250)
                    {
                        param.BlobId = InsertBlob<tilelayoutitemsblob>(param.Value);
                        param.Value = string.Empty;
                    }
                    if (!Insert(param))
                    {
                        return false;
                    }
                }
                transactionScope.Commit();
                return true;
            }
        }

        
        /// <summary>
        /// Returns null when no row has that tile number.
        /// </summary>
        internal PersonalTile GetPersonalTileById(long tileId)
        {
            var personalTileData = _personalTileFromIdQuery
                .ExecuteList(NewDataOperation(), tileId);
            return GetPersonalTileListFromDataObjectList(personalTileData).FirstOrDefault();
        }
        /// <summary>
        /// Passes 0 as the layout number and userid as the user number, matching the query's two
        /// slots in order.
        /// </summary>
        internal PersonalTileList GetPersonalTilesForDefaultLayout(long userid)
        {
            var personalTileData = _personalTileFromLayoutAndUserNumQuery
                .ExecuteList(NewDataOperation(), 0, userid);
            return GetPersonalTileListFromDataObjectList(personalTileData);
        }

        /// <summary>
        /// Merges consecutive rows with the same tile number into one PersonalTile, which is why
        /// the layout query orders by tile number.
        /// </summary>
        private PersonalTileList GetPersonalTileListFromDataObjectList(IEnumerable<AggregateDataObject> dataObjects)
        {
            var personalTileList = new PersonalTileList();
            PersonalTile personalTile = null;

            foreach (var aggregate in dataObjects)
            {
                var tilelayoutitem = aggregate.GetDataObject<tilelayoutitems>();
                var tilelayoutitemparams = aggregate.GetDataObject<tilelayoutitemsparams>();
                // A tile is finished when the tile number changes, so EnsureCustomParameter runs
                // on the previous tile here, after all its rows have added their parameters. On
                // the first row it receives null and does nothing.
                if (personalTile == null || personalTile.TileId != tilelayoutitem.tilenum)
                {
                    EnsureCustomParameter(personalTile);
                    personalTile = new PersonalTile(tilelayoutitem);
                    personalTileList.Add(personalTile);
                }
                // A positive tile number on the parameter side marks a real parameter row; a tile
                // with none reaches EnsureCustomParameter with an empty map.
                if (tilelayoutitemparams.tilenum > 0)
                {
                    var blobData = tilelayoutitemparams.obblobnum > 0
                        ? ReadBlob<tilelayoutitemsblob>(tilelayoutitemparams.obblobnum)
                        : tilelayoutitemparams.tilelayoutparamvalue;
                    personalTile.CustomParameters.Add(tilelayoutitemparams.tilelayoutparamname, blobData);
                }
            }
            // Finishes the last tile, which the change check above never reaches. With no rows at
            // all, personalTile is null and nothing happens.
            EnsureCustomParameter(personalTile);
            return personalTileList;
        }

        /// <summary>
        /// Falls back to parsing ParameterString only when the tile has no parameter rows and the
        /// string is non-empty. A tile that already has parameters keeps them, and its string is
        /// ignored.
        /// </summary>
        private static void EnsureCustomParameter(PersonalTile personalTile)
        {
            if (personalTile == null ||
                personalTile.CustomParameters.Count != 0 ||
                personalTile.ParameterString.Length <= 0)
            {
                return;
            }
            var parameters = TileUtility.ParseCustomTileParameters(personalTile.ParameterString);
            foreach (var parameter in parameters)
            {
                personalTile.CustomParameters.Add(parameter.Key, parameter.Value);
            }
        }

        /// <summary>
        /// Sets the new position, then saves through the inherited Update with no column list,
        /// unlike UpdatePersonalTileImpl.
        /// </summary>
        internal void Move(PersonalTile tile, long newRow, long newColumn)
        {
            tile.Row = newRow;
            tile.Column = newColumn;
            Update(tile);
        }

        internal void MoveTemplateTile(AdminTile tile, long newRow, long newColumn)
        {
            tile.Row = newRow;
            tile.Column = newColumn;
            Update(tile);
        }

        /// <summary>
        /// Marks the title as overridden along with setting the new text, then saves.
        /// </summary>
        public void Rename(PersonalTile tile, string newTitle)
        {
            tile.Title = newTitle;
            tile.IsTitleOverridden = true;
            Update(tile);
        }

        /// <summary>
        /// Uses the same order as DeleteAdminTile: blobs, then parameter rows, then the tile row.
        /// The return value reflects only the last delete.
        /// </summary>
        internal bool DeletePersonalTile(long tileId)
        {
            using (ObtainSustainedConnection())
            {
                var dataOperation = NewDataOperation();

                DeletePersonalTileBlobData(tileId, dataOperation);

                var whereClause = new WhereClause();
                whereClause.Add(tilelayoutitemsparams.Columns.TILENUM, tileId);
                dataOperation.Delete<tilelayoutitemsparams>(whereClause);

                whereClause = new WhereClause();
                whereClause.Add(tilelayoutitems.Columns.TILENUM, tileId);
                return dataOperation.Delete<tilelayoutitems>(whereClause);
            }
        }

        /// <summary>
        /// Personal-table counterpart of DeleteAdminTileBlobData, with the same early return and
        /// the same Or-joined blob condition.
        /// </summary>
        private static void DeletePersonalTileBlobData(long personalTileId, DataOperation dataOperation)
        {
            var whereClause = new WhereClause();
            whereClause.Add(tilelayoutitemsparams.Columns.TILENUM, personalTileId);
            whereClause.Add(tilelayoutitemsparams.Columns.OBBLOBNUM, 0, Operator.NotEqual);
            var blobReferences = dataOperation.SelectList<PersonalTileParamList>(whereClause);
            if (blobReferences.Count <= 0)
            {
                return;
            }
            whereClause = new WhereClause();
            foreach (var param in blobReferences)
            {
                whereClause.Add(tilelayoutitemsblob.Columns.OBBLOBNUM, param.BlobId, Connector.Or);
            }
            dataOperation.Delete<tilelayoutitemsblob>(whereClause);
        }

        /// <summary>
        /// Turns a false result from the implementation into an exception that carries the tile
        /// title.
        /// </summary>
        internal void UpdateTemplateTile(AdminTile adminTile, bool customParametersChanged)
        {
            if (!UpdateTemplateTileImp(adminTile, customParametersChanged))
            {
                throw new Exception(
                    string.Format("Failed to update '{0}', it has been reverted to previous settings.", adminTile.Title));
            }
        }

        /// <summary>
        /// Writes title, description, colour, flags and updated time inside one transaction scope;
        /// row and column are not in the column list.
        /// </summary>
        private bool UpdateTemplateTileImp(AdminTile adminTile, bool customParametersChanged)
        {
            using (var transactionScope = ObtainTransactionScope())
            {
                var whereClause = new WhereClause();
                whereClause.Add(tilegroupitems.Columns.TILEGROUPITEMNUM, adminTile.TileId);

                // Refreshes the timestamp only when the parameters changed, so an edit to title or
                // colour alone leaves UpdatedTime as it was on the object.
                if (customParametersChanged)
                {
                    adminTile.UpdatedTime = GetDatabaseTime();
                }

                var dataOperation = NewDataOperation();
                // An update count of zero means no row matched the tile id, and the method returns
                // false before Commit.
                if (dataOperation.Update(
                    adminTile, 
                    whereClause,
                    tilegroupitems.Columns.TILETITLE,
                    tilegroupitems.Columns.TILEDESC,
                    tilegroupitems.Columns.TILECOLOR,
                    tilegroupitems.Columns.FLAGS,
                    tilegroupitems.Columns.UPDATEDTIME) <= 0)
                {
                    return false;
                }
                // Replaces parameters wholesale: old blobs first, then old rows, then fresh rows
                // built from the current map.
                if (customParametersChanged)
                {
                    DeleteAdminTileBlobData(adminTile.TileId, dataOperation);
                    whereClause = new WhereClause();
                    whereClause.Add(tilegroupitemsparams.Columns.TILEGROUPITEMNUM, adminTile.TileId);
                    dataOperation.Delete<tilegroupitemsparams>(whereClause);
                    var parameters = adminTile.CustomParameters
                        .Cast<KeyValuePair<string, string>>()
                        .Select(kvp => new AdminTileParam
                        {
                            AdminTileId = adminTile.TileId,
                            Key = kvp.Key,
                            Value = kvp.Value
                        }).Select(param => param).ToArray();
                    // With no parameters left, this commits the row update and the parameter
                    // deletes above and returns true at once.
                    if (parameters.Length == 0)
                    {
                        transactionScope.Commit();
                        return true;
                    }
                    foreach (var param in parameters)
                    {
                        // Applies the same 250-character blob rule as on insert.
                        if (param.Value.Length > 250)
                        {
                            param.BlobId = InsertBlob<tilegroupitemsblob>(param.Value);
                            param.Value = string.Empty;
                        }

                        if (!Insert(param))
                        {
                            // A failed parameter insert returns false without Commit, and
                            // UpdateTemplateTile turns that into an exception.
                            return false;
                        }
                    }
                }
                // Reached when the parameters were unchanged or when all of them were reinserted.
                transactionScope.Commit();
                return true;
            }
        }

        internal void UpdatePersonalTile(PersonalTile personalTile)
        {
            if (!UpdatePersonalTileImpl(personalTile))
            {
                throw new Exception(
                    string.Format("Failed to update '{0}', it has been reverted to previous settings.", personalTile.Title));
            }
        }
        /// <summary>
        /// Differs from the template update: UpdatedTime is always refreshed, and row and column
        /// are written along with the other columns.
        /// </summary>
        private bool UpdatePersonalTileImpl(PersonalTile personalTile)
        {
            using (var transactionScope = ObtainTransactionScope())
            {
                var whereClause = new WhereClause();
                personalTile.UpdatedTime = GetDatabaseTime();

                whereClause.Add(tilelayoutitems.Columns.TILENUM, personalTile.TileId);
                var dataOperation = NewDataOperation();
                if (dataOperation.Update(
                    personalTile,
                    whereClause,
                    tilelayoutitems.Columns.TILETITLE,
                    tilelayoutitems.Columns.TILEDESC,
                    tilelayoutitems.Columns.TILECOLOR,
                    tilelayoutitems.Columns.UPDATEDTIME,
                    tilelayoutitems.Columns.TILEROW,
                    tilelayoutitems.Columns.TILECOL,
                    tilelayoutitems.Columns.FLAGS) <= 0)
                {
                    return false;
                }
                // Rewrites parameters only when Flavor equals default(TileFlavor); any other
                // flavor keeps its stored parameter rows and blobs untouched.
                if (personalTile.Flavor == default(TileFlavor))
                {
                    DeletePersonalTileBlobData(personalTile.TileId, dataOperation);
                    whereClause = new WhereClause();
                    whereClause.Add(tilelayoutitemsparams.Columns.TILENUM, personalTile.TileId);
                    dataOperation.Delete<tilelayoutitemsparams>(whereClause);
                    var parameters = personalTile.CustomParameters
                        .Cast<KeyValuePair<string, string>>()
                        .Select(kvp => new PersonalTileParam
                        {
                            TileId = personalTile.TileId,
                            Key = kvp.Key,
                            Value = kvp.Value,
                        })
                        .Select(param => param)
                        .ToArray();
                    // An empty map leaves the loop idle, so the old rows stay deleted and Commit
                    // still runs.
                    foreach (var param in parameters)
                    {
                        if (param.Value.Length > 250)
                        {
                            param.BlobId = InsertBlob<tilelayoutitemsblob>(param.Value);
                            param.Value = string.Empty;
                        }
                        if (!Insert(param))
                        {
                            return false;
                        }
                    }
                }
                transactionScope.Commit();
                return true;
            }
        }

        /// <summary>
        /// Searches the user's personal tiles of tile type 99 for a parameter named tileid,
        /// compared ignoring case, whose value equals adminTileId. Returns that personal tile's
        /// number, or -1 when none matches.
        /// </summary>
        internal long GetPersonalTileIdForAdminTile(long adminTileId, long userId)
        {
            var hardLinkData = _hardLinkTileExistQuery.ExecuteList(NewDataOperation(), userId,
                99L);
            var aggregate = hardLinkData.FirstOrDefault(obj =>
            {
                tilelayoutitemsparams param = obj.GetDataObject<tilelayoutitemsparams>();
                if (param.tilenum <= 0)
                {
                    return false;
                }
                if (!param.tilelayoutparamname.Equals("tileid", StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
                // Convert.ToInt64 throws a FormatException when the stored value is not a number,
                // and that exception leaves FirstOrDefault uncaught.
                return adminTileId == Convert.ToInt64(param.tilelayoutparamvalue);
            });
            if (aggregate != null)
            {
                return aggregate.GetDataObject<tilelayoutitems>().tilenum;
            }
            return -1;
        }

        #region Blob Data
        
        /// <summary>
        /// Writes the text as UTF-16 through a StreamWriter, hands the stream to BlobAccess and
        /// returns the new blob number.
        /// </summary>
        private long InsertBlob<T>(string blobData)
            where T : DataObject, new()
        {
            using (var dataStream = new MemoryStream())
            using (TextWriter textWriter = new StreamWriter(dataStream, Encoding.Unicode))
            {
                textWriter.Write(blobData);
                // Flush pushes the writer's buffer into the stream, and Seek rewinds it so
                // BlobAccess reads the text from its start.
                textWriter.Flush();
                dataStream.Seek(0, SeekOrigin.Begin);
                return BlobAccess<T>.InsertBlob(DataSourceName, dataStream);
            }
        }

        /// <summary>
        /// Reads with the same Unicode encoding that InsertBlob wrote with, so the text comes back
        /// as it was stored.
        /// </summary>
        private string ReadBlob<T>(long blobId)
            where T : DataObject, new()
        {
            using (var dataStream = BlobAccess<T>.ReadBlob(DataSourceName, blobId))
            using (TextReader tr = new StreamReader(dataStream, Encoding.Unicode))
            {
                return tr.ReadToEnd();
            }
        }
        #endregion
    }
}
