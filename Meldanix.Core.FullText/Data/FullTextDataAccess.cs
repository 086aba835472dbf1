/*
 * Stores and reads full-text indexing state in the hspendingitems queue, the hscatalogitems and
 * hscatalog tables, and the userghscatalog links between catalogs and user groups. Each call runs
 * a prebuilt static query on a new DatabaseContext, passing arguments in the order the query's
 * Value slots appear. A worker claims queue rows with GetPendingItems, which first stamps its
 * workstation number on unassigned full-text rows and then reads them. Each item is then deleted,
 * given a new status, or parked by setting its workstation number to the UNEXPECTED_EXCEPTION
 * code. GetErrorItems and GetErrorItemCount select on that code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using FenteLor;
using Meldanix.Common.Core.FullText;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FullText.Data
{
    /// <summary>
    /// Instance members use the data source name given at construction, while static members take
    /// it as an argument or from a session.
    /// </summary>
    public class FullTextDataAccess
    {
        /// <summary>
        /// Name of the data source that every instance method opens its DatabaseContext against; it
        /// is set once in the constructor.
        /// </summary>
        private string _dataSourceName;

        public FullTextDataAccess(string dataSource)
        {
            Guard.VerifyArgumentNotNull(dataSource, "dataSource");
            _dataSourceName = dataSource;
        }

        /// <summary>
        /// Claim query that sets WORKSTATIONNUM to the first argument on rows whose WORKSTATIONNUM
        /// and HANDLERTYPE match the next two arguments; GetPendingItems passes the worker id, 0
        /// and FULLTEXT.
        /// </summary>
        private static IModifierQuery<hspendingitems> _updateHspendingitems = Update<hspendingitems>
                                                                                .Set.Column(hspendingitems.Columns.WORKSTATIONNUM).Equals.Value
                                                                                .Where.Column(hspendingitems.Columns.WORKSTATIONNUM).Equals.Value
                                                                                .And.Column(hspendingitems.Columns.HANDLERTYPE).Equals.Value
                                                                                .EndQuery;

        internal FtPendingItemList GetPendingItems(long workstationid, bool sortByAuxID)
        {
            var dbContext = new DatabaseContext(_dataSourceName);

            // Claim before reading: rows still at workstation 0 move to this workstation, so the
            // select below returns them along with rows it already held. For example, with
            // workstationid 12, a FULLTEXT row at 0 becomes 12 and is then read, while rows held
            // by another workstation or parked with the error code are untouched.
            dbContext.Execute(_updateHspendingitems, workstationid, 0, (long)HandlerType.FULLTEXT);

            // Both branches filter on this workstation, the SERVER provider type and FULLTEXT.
            // sortByAuxID only changes the order, to HANDLERAUXID then OBJECTID instead of
            // OBJECTID alone.
            var pending = sortByAuxID ?
                dbContext.Execute(_getPendingItemsSortByAuxIdAndObjectId, workstationid, (long)ProviderType.SERVER, (long)HandlerType.FULLTEXT)
                    .Select(x => x.GetDataObject<hspendingitems>()) :
                dbContext.Execute(_getPendingItemsSortByObjectId, workstationid, (long)ProviderType.SERVER, (long)HandlerType.FULLTEXT)
                    .Select(x => x.GetDataObject<hspendingitems>());

            var list = new FtPendingItemList();

            foreach (var item in pending)
            {
                list.Add(new FtPendingItem(item));
            }
            return list;
        }


        /// <summary>
        /// Reads rows parked by MarkPendingItemAsError, meaning WORKSTATIONNUM equal to the
        /// UNEXPECTED_EXCEPTION code and HANDLERTYPE other than 2.
        /// </summary>
        public FtPendingItemList GetErrorItems(bool sortByAuxID, long max)
        {
            var dbContext = new DatabaseContext(_dataSourceName);

            // max caps the row count and is cast to int, so it must fit the int range. Both query
            // shapes are built on every call, but only the one chosen by sortByAuxID is executed.
            var query = Select.From<hspendingitems>()
                                            .Where.Column(hspendingitems.Columns.WORKSTATIONNUM).Equals.Value
                                            .And.Column(hspendingitems.Columns.HANDLERTYPE).NotEquals.Value
                                            .And.MAXROWCOUNT((int)max)
                                            .OrderAscendingBy.Column(hspendingitems.Columns.OBJECTID)
                                            .EndQuery;

            var queryWithAuxId = Select.From<hspendingitems>()
                                            .Where.Column(hspendingitems.Columns.WORKSTATIONNUM).Equals.Value
                                            .And.Column(hspendingitems.Columns.HANDLERTYPE).NotEquals.Value
                                            .And.MAXROWCOUNT((int)max)
                                            .OrderAscendingBy.Column(hspendingitems.Columns.HANDLERAUXID)
                                            .OrderAscendingBy.Column(hspendingitems.Columns.OBJECTID)
                                            .EndQuery;

            // The two arguments fill the WORKSTATIONNUM slot with the error code and the
            // HANDLERTYPE not-equal slot with 2L; the row limit is already fixed inside the query.
            var pending = sortByAuxID ?
                dbContext.Execute(queryWithAuxId, (int)errCodes.UNEXPECTED_EXCEPTION, 2L)
                    .Select(x => x.GetDataObject<hspendingitems>()) :
                dbContext.Execute(query, (int)errCodes.UNEXPECTED_EXCEPTION, 2L)
                    .Select(x => x.GetDataObject<hspendingitems>());

            var errors = new FtPendingItemList();

            foreach (var item in pending)
            {
                errors.Add(new FtPendingItem(item));
            }

            return errors;             
        }

        /// <summary>
        /// Uses the same filter as GetErrorItems but with no row limit, so the count can exceed
        /// what GetErrorItems returns for a given max.
        /// </summary>
        public long GetErrorItemCount()
        {
            var dbContext = new DatabaseContext(_dataSourceName);

            return dbContext.ExecuteCount(_getErrorItemCount, (int)errCodes.UNEXPECTED_EXCEPTION, 2L);
        }
        
        /// <summary>
        /// Queue read for GetPendingItems with slots for workstation, provider type and handler
        /// type, ordered by OBJECTID.
        /// </summary>
        private static IQuery _getPendingItemsSortByObjectId = Select.From<hspendingitems>()
                                                                    .Where.Column(hspendingitems.Columns.WORKSTATIONNUM).Equals.Value
                                                                    .And.Column(hspendingitems.Columns.PROVIDERTYPE).Equals.Value
                                                                    .And.Column(hspendingitems.Columns.HANDLERTYPE).Equals.Value
                                                                    .OrderAscendingBy.Column(hspendingitems.Columns.OBJECTID)
                                                                    .EndQuery;

        /// <summary>
        /// Same filter as above with HANDLERAUXID as the leading sort key, so items sharing an aux
        /// id come together, ordered by OBJECTID within each group.
        /// </summary>
        private static IQuery _getPendingItemsSortByAuxIdAndObjectId = Select.From<hspendingitems>()
                                                                             .Where.Column(hspendingitems.Columns.WORKSTATIONNUM).Equals.Value
                                                                             .And.Column(hspendingitems.Columns.PROVIDERTYPE).Equals.Value
                                                                             .And.Column(hspendingitems.Columns.HANDLERTYPE).Equals.Value
                                                                             .OrderAscendingBy.Column(hspendingitems.Columns.HANDLERAUXID)
                                                                             .OrderAscendingBy.Column(hspendingitems.Columns.OBJECTID)
                                                                             .EndQuery;

        /// <summary>
        /// Count filter matching GetErrorItems: WORKSTATIONNUM equal to the first value and
        /// HANDLERTYPE not equal to the second.
        /// </summary>
        private static IQuery _getErrorItemCount = Select.From<hspendingitems>()
                                            .Where.Column(hspendingitems.Columns.WORKSTATIONNUM).Equals.Value
                                            .And.Column(hspendingitems.Columns.HANDLERTYPE).NotEquals.Value
                                            .EndQuery;

        /// <summary>
        /// Queue rows are identified by OBJECTID, PROVIDERTYPE and HSCATALOGNUM together, and the
        /// delete and both updates below use this same key.
        /// </summary>
        private static IModifierQuery _deleteHspendingItems = Delete<hspendingitems>
                                            .Where.Column(hspendingitems.Columns.OBJECTID).Equals.Value
                                            .And.Column(hspendingitems.Columns.PROVIDERTYPE).Equals.Value
                                            .And.Column(hspendingitems.Columns.HSCATALOGNUM).Equals.Value
                                            .EndQuery;

        /// <summary>
        /// Moves one row to a new WORKSTATIONNUM. With the error code as that value, the row drops
        /// out of the worker's GetPendingItems results and is not claimed again, because it is no
        /// longer 0.
        /// </summary>
        private static IModifierQuery _updatePendingItemAsError = Update<hspendingitems>
                                                                                .Set.Column(hspendingitems.Columns.WORKSTATIONNUM).Equals.Value
                                                                                .Where.Column(hspendingitems.Columns.OBJECTID).Equals.Value
                                                                                .And.Column(hspendingitems.Columns.PROVIDERTYPE).Equals.Value
                                                                                .And.Column(hspendingitems.Columns.HSCATALOGNUM).Equals.Value
                                                                                .EndQuery;

        /// <summary>
        /// Changes only STATUS, so the row stays assigned to its workstation.
        /// </summary>
        private static IModifierQuery _updatePendingStatus = Update<hspendingitems>
                                                            .Set.Column(hspendingitems.Columns.STATUS).Equals.Value
                                                            .Where.Column(hspendingitems.Columns.OBJECTID).Equals.Value
                                                            .And.Column(hspendingitems.Columns.PROVIDERTYPE).Equals.Value
                                                            .And.Column(hspendingitems.Columns.HSCATALOGNUM).Equals.Value
                                                            .EndQuery;

        /// <summary>
        /// Uses the default order, by OBJECTID alone.
        /// </summary>
        internal FtPendingItemList GetPendingItems(long workstationid)
        {
            return GetPendingItems(workstationid, false);
        }

        /// <summary>
        /// Removes a finished item from the queue by its three-part key; a key that matches no row
        /// deletes nothing.
        /// </summary>
        internal void DeletePendingItem(FtPendingItem item)
        {
            var dbContext = new DatabaseContext(_dataSourceName);

            dbContext.Execute(_deleteHspendingItems, item.ObjectId, item.ProviderType, item.CatalogId);
        }
        
        internal void MarkPendingItemAsError(FtPendingItem item)
        {
            var dbContext = new DatabaseContext(_dataSourceName);

            // The error code fills the Set slot, followed by the three key values.
            dbContext.Execute(_updatePendingItemAsError, (int)errCodes.UNEXPECTED_EXCEPTION, item.ObjectId, item.ProviderType, item.CatalogId);
        }

        internal void UpdatePendingItem(FtPendingItem item)
        {
            var dbContext = new DatabaseContext(_dataSourceName);

            // Writes item.Status as it stands; the other fields of item serve only as the key.
            dbContext.Execute(_updatePendingStatus, item.Status, item.ObjectId, item.ProviderType, item.CatalogId);
        }

        /// <summary>
        /// Catalog-item lookup by catalog number, object id and provider type, in that argument
        /// order.
        /// </summary>
        private static IQuery _getGetRegistrationQuery = Select.From<hscatalogitems>()
                                                               .Where.Column(hspendingitems.Columns.HSCATALOGNUM).Equals.Value
                                                               .And.Column(hspendingitems.Columns.OBJECTID).Equals.Value
                                                               .And.Column(hspendingitems.Columns.PROVIDERTYPE).Equals.Value
                                                               .EndQuery;

        public FtCatalogItem GetRegistration(ProviderType providerType, long objectID, long catalogID)
        {
            using (var context = new DatabaseContext(_dataSourceName))
            {
                // Only the first matching row is used. When none matches, rsp is null and an
                // FtCatalogItem is built from null instead of the method returning null.
                var rsp = context.Execute(_getGetRegistrationQuery, catalogID, objectID, (long)providerType)
                                 .FirstOrDefault();

                return new FtCatalogItem(rsp?.GetDataObject<hscatalogitems>());
            }
        }

        /// <summary>
        /// Returns the catalogs whose HANDLERTYPE equals FULLTEXT, wrapped as FtCatalog.
        /// </summary>
        public static FtCatalogList GetWorkViewCatalogs(string dataSourceName)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");

            var workViewCatalogs = new DatabaseContext(dataSourceName)
                .Execute(_getWorkViewCatalogsQuery, HandlerType.FULLTEXT)
                .Select(x => x.GetDataObject<hscatalog>());

            var ftCatalogs = new FtCatalogList();

            foreach (var catalog in workViewCatalogs)
            {
                ftCatalogs.Add(new FtCatalog(catalog));
            }
            return ftCatalogs;
        }

        /// <summary>
        /// Returns every hscatalog row wrapped as FtCatalog, in the order the query yields them.
        /// </summary>
        public static FtCatalogList GetCatalogs(string dataSourceName)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");

            var catalogs = new DatabaseContext(dataSourceName).Execute(_getCatalogsQuery).Select(x => x.GetDataObject<hscatalog>());

            var ftCatalogs = new FtCatalogList();

            foreach (var catalog in catalogs)
            {
                ftCatalogs.Add(new FtCatalog(catalog));
            }

            return ftCatalogs;
        }

        /// <summary>
        /// A service account sees every catalog. Any other user sees only catalogs linked through
        /// userghscatalog to one of the user's groups.
        /// </summary>
        public static FtCatalogList GetCatalogs(ISession session)
        {
            var dataAccess = new FullTextDataAccess(session.DataSourceName);
            FtCatalogList allCatalogs = GetCatalogs(session.DataSourceName);

            if (session.User.IsServiceAccount)
            {
                return allCatalogs;
            }

            var catalogs = new FtCatalogList();

            // The value -1 makes GetCatalogUserGroups return the links of every catalog.
            var userGroupCatalogs = dataAccess.GetCatalogUserGroups(-1);

            var userUserGroups = session.User.UserGroups;
            // Example: a user in groups 5 and 7 with links (catalog 1, group 5), (catalog 1, group
            // 7) and (catalog 3, group 9). Catalog 1 is found twice but added once and catalog 3
            // is skipped, so the result holds only catalog 1. Result order follows the link rows.
            foreach (var catUserGroup in userGroupCatalogs)
            {
                var userGroup =
                    userUserGroups.FirstOrDefault(ug => ug.ID == catUserGroup.UserGroupNum);
                if (userGroup != null)
                {
                    var catalog = allCatalogs.Where(ctlg => ctlg.ID == catUserGroup.CatalogId)
                                .FirstOrDefault();
                    // Candidates are instances taken from allCatalogs, so a catalog reached
                    // through several groups is added once. A link to a catalog id that is absent
                    // from allCatalogs is ignored.
                    if (catalog != null && !catalogs.Contains(catalog))
                    {
                        catalogs.Add(catalog);
                    }
                }
            }


            return catalogs;
        }

        /// <summary>
        /// A catalogID of -1 returns every link; any other value, including 0, filters on
        /// HSCATALOGNUM.
        /// </summary>
        public FtCatalogUserGroupList GetCatalogUserGroups(long catalogID)
        {
            var context = new DatabaseContext(_dataSourceName);
            IEnumerable<userghscatalog> rsp;

            if (catalogID != -1)
            {
                rsp = context.Execute(_getCatalogUserGroupsQuery, catalogID)
                                  .Select(x => x.GetDataObject<userghscatalog>());
            }
            else
            {
                rsp = context.Execute(_getAllCatalogUserGroupsQuery)
                                  .Select(x => x.GetDataObject<userghscatalog>());
            }

            var list = new FtCatalogUserGroupList();

            foreach (var item in rsp)
            {
                list.Add(new FtCatalogUserGroup(item));
            }

            return list;
        }

        /// <summary>
        /// Inserts one catalog/user-group link row. The row is wrapped in FtCatalogUserGroup, and
        /// the wrapper's DataObject is what gets inserted.
        /// </summary>
        public static void CreateFtCatalogUserGroup(string dataSourceName, long catalogID,
                                                         long groupNum)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
            var hs_user = new userghscatalog(){
                    hscatalognum=catalogID,
                    usergroupnum=groupNum
                };

            var rgc = new FtCatalogUserGroup(hs_user) { CatalogId = catalogID, UserGroupNum = groupNum };

            var dbContext = new DatabaseContext(dataSourceName);

            dbContext.Insert(rgc.DataObject);
        }

        private static IModifierQuery _deleteFtCatalogUserGroupItemsQuery = Delete<userghscatalog>.Where.Column(userghscatalog.Columns.HSCATALOGNUM).Equals.Value
                                                                .And.Column(userghscatalog.Columns.USERGROUPNUM).Equals.Value
                                                                .EndQuery;

        private static IModifierQuery _deleteFtCatalogUserGroupItemsByHsCatlogNum = Delete<userghscatalog>.Where.Column(userghscatalog.Columns.HSCATALOGNUM).Equals.Value
                                                        .EndQuery;

        /// <summary>
        /// A groupNum of 0 removes every user-group link of the catalog instead of a single pair;
        /// DeleteCatalog relies on this.
        /// </summary>
        public static void DeleteFtCatalogUserGroup(string dataSourceName, long catalogID,
                                                         long groupNum)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");

            DatabaseContext dbContext = new DatabaseContext(dataSourceName);

            if (groupNum != 0)
            {
                dbContext.Execute(_deleteFtCatalogUserGroupItemsQuery, catalogID, groupNum);
            }
            else
            {
                dbContext.Execute(_deleteFtCatalogUserGroupItemsByHsCatlogNum, catalogID);
            }
        }

        private static IModifierQuery _updateCatalogItemQuery = Update<hscatalogitems>
                                                    .Set.Column(hscatalogitems.Columns.LASTUPDATE).Equals.Value
                                                    .Where.Column(hscatalogitems.Columns.HSCATALOGNUM).Equals.Value
                                                    .And.Column(hscatalogitems.Columns.OBJECTID).Equals.Value
                                                    .And.Column(hscatalogitems.Columns.PROVIDERTYPE).Equals.Value
                                                    .EndQuery;

        /// <summary>
        /// Writes only LASTUPDATE; the catalog number, object id and provider type select the row.
        /// </summary>
        public void UpdateCatalogItem(FtCatalogItem item)
        {
            var dbContext = new DatabaseContext(_dataSourceName);

            dbContext.Execute(_updateCatalogItemQuery, item.LastUpdated, item.CatalogId, item.ObjectId, (int)item.ProviderType);
        }

        private static IModifierQuery _deleteCatalogItemQuery = Delete<hscatalogitems>.Where.Column(hscatalogitems.Columns.HSCATALOGNUM).Equals.Value
                                                .And.Column(hscatalogitems.Columns.OBJECTID).Equals.Value
                                                .And.Column(hscatalogitems.Columns.PROVIDERTYPE).Equals.Value
                                                .EndQuery;

        /// <summary>
        /// Removes one catalog item by the same three-part key that UpdateCatalogItem uses.
        /// </summary>
        public void DeleteCatalogItem(FtCatalogItem item)
        {
            var dbContext = new DatabaseContext(_dataSourceName);

            dbContext.Execute(_deleteCatalogItemQuery, item.CatalogId, item.ObjectId, item.ProviderType);
        }

        private static IModifierQuery _deleteCatalogItemsQuery = Delete<hscatalogitems>.Where
                                                        .Column(hscatalogitems.Columns.HSCATALOGNUM).Equals.Value
                                                        .EndQuery;

        /// <summary>
        /// Removes every item of the catalog; a catalog with no items is left unchanged.
        /// </summary>
        public void DeleteCatalogItems(long catalogID)
        {
            var dbContext = new DatabaseContext(_dataSourceName);
            dbContext.Execute(_deleteCatalogItemsQuery, catalogID);
        }

        private static IQuery _getCatalogUserGroupsQuery = Select.From<userghscatalog>()
                                        .Where.Column(userghscatalog.Columns.HSCATALOGNUM).Equals.Value
                                        .EndQuery;

        private static IQuery _getAllCatalogUserGroupsQuery = Select.From<userghscatalog>()
                                                                    .EndQuery;

        private static IModifierQuery _deleteCatalogQuery = Delete<hscatalog>.Where
                                                        .Column(hscatalog.Columns.HSCATALOGNUM).Equals.Value
                                                        .EndQuery;

        /// <summary>
        /// Delete from the [hscatalog] table that meet the given criteria.
        /// </summary>
        /// <param name="catalogID">The catalog ID of the row to delete.</param>
        public void DeleteCatalog(long catalogID)
        {
            // Dependent rows go first: the catalog's items, then all its user-group links
            // (groupNum 0), and only then the hscatalog row itself.
            DeleteCatalogItems(catalogID);
            DeleteFtCatalogUserGroup(_dataSourceName, catalogID, 0);

            DatabaseContext dbContext = new DatabaseContext(_dataSourceName);
            dbContext.Execute(_deleteCatalogItemsQuery, catalogID);
            dbContext.Execute(_deleteCatalogQuery, catalogID);
        }

        /// <summary>
        /// Has one slot for the handler type, which GetWorkViewCatalogs fills with FULLTEXT.
        /// </summary>
        private static IQuery _getWorkViewCatalogsQuery = Select.From<hscatalog>()
                                                 .Where.Column(hscatalog.Columns.HANDLERTYPE).Equals.Value
                                        .EndQuery;

        /// <summary>
        /// Has no filter, so it returns every catalog row.
        /// </summary>
        private static IQuery _getCatalogsQuery = Select.From<hscatalog>()
                                                        .EndQuery;
    }
}
