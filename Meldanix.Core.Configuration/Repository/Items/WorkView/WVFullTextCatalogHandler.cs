/*
 * Serializes WorkView full-text catalogs with their full-text attributes and user-group links,
 * validates commands against class application locks, and applies New, Update and Delete commands
 * to the catalog tables. ExecuteCommand settles the catalog ID, then sends the command to
 * AddOrUpdateFullTextCatlog or DeleteCatlog, then clears the full-text attribute provider cache
 * for the session's data source. On add or update, the catalog row is written first. Its
 * attributes are then created, updated or pruned and renumbered, and its user-group links are
 * reconciled. Validate checks the class of every submitted attribute and of every stored attribute
 * missing from the submission.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using FenteLor;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Registers this handler for the FullTextCatalog type in the WorkView group, backed by
    /// hscatalog rows, with the hscatalognum and hscatalogname column names passed along.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemTypeGroup.WorkView, RepositoryItemType.FullTextCatalog, typeof(hscatalog), "hscatalognum", "hscatalogname")]
    class WVFullTextCatalogHandler : WVRepositoryItemBase
    {
        public WVFullTextCatalogHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var retVal = new RepositoryItemDataList(this.ItemType);
            // Attributes come back keyed by catalog ID, so each catalog below finds its own list
            // with one dictionary lookup.
            var rmfulltextattributes = dataAccess.LoadRelatedDataObjects<rmfulltextattribute>(rmfulltextattribute.Columns.CATALOGID);
            // Only catalogs matching the context's initial where clause are serialized.
            var catlogs = dataAccess.LoadAll2<hscatalog>(this.BuildInitialSerializeWhereClause<hscatalog>(context), dataAccess.DataSourceName);
            foreach (hscatalog item in catlogs)
            {
                var serverRepositoryItemData = new ServerRepositoryItemData(item.hscatalognum);
                serverRepositoryItemData.AddDataObject(item);
                // A catalog with no attributes is still emitted, carrying just its hscatalog
                // object.
                if (rmfulltextattributes.TryGetValue(item.hscatalognum, out var rmfulltextattributes1))
                    serverRepositoryItemData.AddDataObjects(rmfulltextattributes1);
                retVal.AddItem(serverRepositoryItemData);
            }
            return retVal;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // The user-group relationship is built from userghscatalog link rows, pairing catalog
            // number with user group number; any other key goes to the base handler.
            if(relationshipKey == RelationshipKeys.WorkView.FullTextCatalog.UserGroup)
                return CreateRelationshipList<userghscatalog>(relationshipKey, dataAccess, userghscatalog.Columns.HSCATALOGNUM, userghscatalog.Columns.USERGROUPNUM);
            else
                return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults retVal = ExecuteCommandResults.None;
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            // When the command carries no hscatalog, a blank one is created below and its ID is
            // taken from the "ID" property instead.
            hscatalog dbObject = commandData.GetDataObject<hscatalog>();
            if (dbObject != null)
                dbObject.hscatalognum = context.AllocateIDIfRequired(RepositoryItemType.FullTextCatalog, 0, dbObject.hscatalognum);
            else {
                dbObject = new hscatalog();
                dbObject.hscatalognum = context.AllocateIDIfRequired(RepositoryItemType.FullTextCatalog, 0, commandData.GetProperty<long>("ID"));
            }

            // Commands other than New, Update and Delete write nothing and return None, but still
            // reach the cache clear below.
            switch (command)
            {
                case RepositoryCommandType.New:
                case RepositoryCommandType.Update:
                    retVal = AddOrUpdateFullTextCatlog(command, dataAccess, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.Delete:
                    DeleteCatlog(commandData, dataAccess, context, dbObject);
                    break;
            }

            // Runs after every command, including those the switch ignores.
            ServiceProvider.GetRequiredService<IFullTextAttributeProvider>().ClearCache(context.Session.DataSourceName);
            return retVal;
        }

        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {

            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var dbObject = commandData.GetDataObject<hscatalog>();
            var rmfulltextattributes = commandData.GetDataObjects<rmfulltextattribute>().ToArray();
            var currentIds = new List<long>();
            CommandValidationError commandValidationError = null;
            // Null entries are skipped, and the first lock error stops validation and is returned.
            for (int i = 0; i < rmfulltextattributes.Length; i++)
            {
                var rmfulltextattribute = rmfulltextattributes[i];
                if (rmfulltextattribute != null)
                {
                    currentIds.Add(rmfulltextattribute.fulltextattributeid);
                    commandValidationError = ApplicationLockValidation.ValidateClass(dataAccess, rmfulltextattribute.classid);
                    if (commandValidationError != null)
                        return commandValidationError;
                }
            }

            if (dbObject != null)
            {
                // Finds attributes stored for this catalog whose IDs are not in the submission,
                // since an update may delete them; their classes are checked too.
                var previousIds = dataAccess.GetToBeDeletedIds<rmfulltextattribute>(new Tuple<DatabaseColumn, object>(rmfulltextattribute.Columns.CATALOGID, dbObject.hscatalognum), new Tuple<DatabaseColumn, List<long>>(rmfulltextattribute.Columns.FULLTEXTATTRIBUTEID, currentIds));
                foreach (long id in previousIds)
                {
                    rmfulltextattribute rmfulltextattribute = dataAccess.GetWVConfigurationObjectByID<rmfulltextattribute>(rmfulltextattribute.Columns.FULLTEXTATTRIBUTEID, id);
                    // An ID that no longer resolves to a row is skipped.
                    if (rmfulltextattribute != null)
                    {
                        commandValidationError = ApplicationLockValidation.ValidateClass(dataAccess, rmfulltextattribute.classid);
                        if (commandValidationError != null)
                            return commandValidationError;
                    }
                }
            }

            return null;
        }

        private ExecuteCommandResults AddOrUpdateFullTextCatlog(RepositoryCommandType command, WVRepositoryDataAccess dataAccess, hscatalog dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            var retVal = ExecuteCommandResults.None;
            // The catalog row is written before its attributes, which all take its hscatalognum as
            // their catalogid.
            if (command == RepositoryCommandType.New)
                dataAccess.CreateWVConfigurationObject(dbObject);
            else if (command == RepositoryCommandType.Update)
                dataAccess.UpdateWVConfigurationObject(dbObject);

            var rmfulltextattributes = commandData.GetDataObjects<rmfulltextattribute>().ToArray();
            var currentIds = new List<long>();
            bool catlogChanged = false;
            bool attributeDeleted = false;
            for (int i = 0; i < rmfulltextattributes.Length; i++)
            {
                var fullTextAttribute = rmfulltextattributes[i];
                fullTextAttribute.classid = context.AllocateIDIfRequired(RepositoryItemType.Class, 0, fullTextAttribute.classid);
                fullTextAttribute.catalogid = dbObject.hscatalognum;
                // Sequence follows submission order and is 1-based: the third submitted attribute
                // gets sequenceid 3.
                fullTextAttribute.sequenceid = i+1;

                // A data address that the context rewrites marks the catalog changed, so the
                // client is told to refresh it.
                var dataAddress = WVUtilities.GetAttributeUpdatedDataAddress(fullTextAttribute.dataaddress, context);
                if (!fullTextAttribute.dataaddress.Equals(dataAddress))
                {
                    catlogChanged = true;
                    fullTextAttribute.dataaddress = dataAddress;
                }

                if (command == RepositoryCommandType.New)
                {
                    // For New, a fresh ID is always generated from the rmfulltextattribute table
                    // name, ignoring any submitted ID.
                    fullTextAttribute.fulltextattributeid = dataAccess.GenerateWorkViewID(Meldanix.Data.TableDefinitionManager.GetTableDefinition<rmfulltextattribute>().TableName);
                    dataAccess.CreateWVConfigurationObject(fullTextAttribute);
                    catlogChanged = true;
                }
                else if (command == RepositoryCommandType.Update)
                {
                    // During Update an ID of 0 marks an attribute not yet stored, so it is created
                    // with a generated ID rather than updated.
                    if (fullTextAttribute.fulltextattributeid == 0)
                    {
                        fullTextAttribute.fulltextattributeid = dataAccess.GenerateWorkViewID(Meldanix.Data.TableDefinitionManager.GetTableDefinition<rmfulltextattribute>().TableName);
                        dataAccess.CreateWVConfigurationObject(fullTextAttribute);
                        catlogChanged = true;
                    }
                    else
                        dataAccess.UpdateWVConfigurationObject(fullTextAttribute);
                }
                // The ID is recorded after any generation, so new rows are also counted as current
                // and are not pruned below.
                currentIds.Add(fullTextAttribute.fulltextattributeid);
            }

            // Pruning runs only for an Update with at least one attribute; an Update with an empty
            // attribute list leaves stored attributes in place.
            if (command == RepositoryCommandType.Update && currentIds.Count > 0)
            {
                var previousIds = dataAccess.GetToBeDeletedIds<rmfulltextattribute>(new Tuple<DatabaseColumn, object>(rmfulltextattribute.Columns.CATALOGID, dbObject.hscatalognum), new Tuple<DatabaseColumn, List<long>>(rmfulltextattribute.Columns.FULLTEXTATTRIBUTEID, currentIds));
                if (previousIds.Count > 0)
                {
                    dataAccess.DeleteWVConfigurationObjectByIDList<rmfulltextattribute>(rmfulltextattribute.Columns.FULLTEXTATTRIBUTEID, previousIds);
                    attributeDeleted = true;
                }
            }

            // After deletions the remaining attributes of the catalog are renumbered so their
            // sequence has no gaps.
            if (attributeDeleted)
                RefreshCalendarFilterSequence(dbObject.hscatalognum, dataAccess);

            // User-group links are reconciled on both New and Update, whether or not any attribute
            // changed.
            handleUserGroups(dataAccess, dbObject, commandData);

            // Only added attributes or rewritten data addresses produce a refresh result;
            // deletions or user-group changes alone return None.
            if (catlogChanged)
            {
                retVal = new ExecuteCommandResults();
                retVal.RefreshClientItem(RepositoryItemType.FullTextCatalog, dbObject.hscatalognum);
            }
            return retVal;
        }

        private void handleUserGroups(WVRepositoryDataAccess dataAccess, hscatalog dbObject, RepositoryCommandData commandData)
        {
            List<long> ids = commandData.GetInt64ArrayProperty("UserGroups").ToList();
            bool userGroupsChanged = commandData.GetProperty("UserGroupsChanged", false);
            // Both conditions are evaluated; links change only when the list is non-empty and the
            // flag is set, so an empty list leaves every stored link untouched.
            if (ids.Count > 0 & userGroupsChanged)
            {
                // Links to groups not in the requested list are removed. Example: requested
                // {1,2,3} with stored {2,5} deletes the link to 5.
                List<long> previousIds = dataAccess.GetToBeDeletedIds<userghscatalog>(new Tuple<DatabaseColumn, object>(userghscatalog.Columns.HSCATALOGNUM, dbObject.hscatalognum), new Tuple<DatabaseColumn, List<long>>(userghscatalog.Columns.USERGROUPNUM, ids));
                if (previousIds.Count > 0)
                {
                    dataAccess.DeleteWVConfigurationObjectByEqualAndInOperator<userghscatalog>(new WVWhereClause(userghscatalog.Columns.HSCATALOGNUM, dbObject.hscatalognum), new WVWhereClause(userghscatalog.Columns.USERGROUPNUM, previousIds));
                }

                // Existing links among the requested groups are read back so only missing ones are
                // created; in the example above, links for 1 and 3 are added and 2 is kept.
                var usergCatlogList = dataAccess.GetcatlogUsergObjects(dbObject.hscatalognum, ids);
                var currentIds = usergCatlogList.Select(e => e.usergroupnum).ToList();

                // Add the specified user group - full text catlog links
                foreach (long id in ids.Where(x => !currentIds.Contains(x)).ToList())
                {
                    userghscatalog userghscatalog = new userghscatalog
                    {
                        hscatalognum = dbObject.hscatalognum,
                        usergroupnum = id
                    };
                    dataAccess.CreateWVConfigurationObject(userghscatalog);
                }
            }
        }
        /// <summary>
        /// Renumbers every attribute of the catalog from 1 in its stored sequence order, so stored
        /// sequences 1, 3, 4 become 1, 2, 3. Each row is written back even when its number is
        /// unchanged.
        /// </summary>
        private void RefreshCalendarFilterSequence(long catlogId, WVRepositoryDataAccess dataAccess)
        {
            IList<Order> sequenceByCatlogOrderBy = new List<Order>
            {
                Order.AscendingBy.Column(rmfulltextattribute.Columns.CATALOGID).End,
                Order.AscendingBy.Column(rmfulltextattribute.Columns.SEQUENCEID).End
            };

            var fulltextattributes = dataAccess.GetWVConfigurationObjectByIDList<rmfulltextattribute>(rmfulltextattribute.Columns.CATALOGID, catlogId, sequenceByCatlogOrderBy);
            int no = 0;
            foreach (var ft in fulltextattributes)
            {
                ft.sequenceid = no + 1;
                dataAccess.UpdateWVConfigurationObject(ft);
                no++;
            }
        }

        private void DeleteCatlog(RepositoryCommandData commandData, WVRepositoryDataAccess dataAccess, SaveContext context, hscatalog dbObject)
        {
            // The catalog ID comes from the "ID" property here, replacing the value ExecuteCommand
            // set from the data object.
            dbObject.hscatalognum = context.AllocateIDIfRequired(RepositoryItemType.FullTextCatalog, 0, commandData.GetProperty<long>("ID"));
            // Attributes are deleted first, then the catalog row, then its user-group links.
            dataAccess.DeleteWVConfigurationObject<rmfulltextattribute>(rmfulltextattribute.Columns.CATALOGID, dbObject.hscatalognum);
            dataAccess.DeleteWVConfigurationObject(dbObject);
            dataAccess.DeleteWVConfigurationObject<userghscatalog>(userghscatalog.Columns.HSCATALOGNUM, dbObject.hscatalognum);
        }
    }
}
