/*
 * Reads filter bar items and their sub-filter and user-group links out of the repository tables,
 * and applies create, edit, delete and user-group commands to them. Serialize and
 * SerializeRelationships build lists through base-class helpers, while ExecuteCommand first maps
 * the item and filter IDs through the save context and then branches on the command. Deleting an
 * item calls WVFilterBarHandler.RefreshFilterBarItemSequence so the remaining items of the same
 * bar are renumbered. Validate is a separate check on the same command data that stops a change
 * when the filter or any application holding the bar fails its lock check.
 */
using System;
using System.Linq;
using System.Threading;

using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Data.DynamicQuery;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// The repository item handler for filter bar items.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.FilterBarItem, typeof(rmfilterbaritem), rmfilterbaritem.ColumnNames.FILTERBARITEMID, rmfilterbaritem.ColumnNames.FILTERBARITEMNAME)]
    internal class WVFilterBarItemHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Initializes a new instance of the WVFilterBarItemHandler class.
        /// </summary>
        /// <param name="attrib">The attributes which should be associated with this instance.</param>
        public WVFilterBarItemHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// Serializes all of the objects which are configured for this item type from the OnBase database.
        /// </summary>
        /// <param name="session">The session SDK object associated with the context for this operation.</param>
        /// <param name="context">The serialization context for this operation.</param>
        public override RepositoryItemDataList Serialize(Meldanix.Core.Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList list = new RepositoryItemDataList(this.ItemType);

            // Starts from the base-class query, so whatever scoping the serialization context
            // applies is kept before the flags condition is added.
            DynamicQuery filterBarQuery = BuildInitialSerializeWhereClause<rmfilterbaritem>(context);
            // Only rows whose flags value is greater than zero are serialized; items with flags of
            // zero or less are skipped.
            filterBarQuery.Add(Where.Column(rmfilterbaritem.Columns.FLAGS).GreaterThan.ConstantValue(0).End);

            foreach (rmfilterbaritem filterBar in dataAccess.LoadAll2<rmfilterbaritem>(filterBarQuery, dataAccess.DataSourceName))
            {
                try
                {
                    // Each item is keyed by its filter bar item ID, the same column named as the
                    // ID column in the class attribute.
                    var item = new ServerRepositoryItemData(filterBar.filterbaritemid);

                    item.AddDataObject(filterBar);

                    list.AddItem(item);
                }
                catch (Exception e)
                {
                    // The failing ID is logged before the rethrow, so one bad row ends the whole
                    // serialization rather than being skipped.
                    ConfigurationLog.Write(string.Concat("An error occurred while serializing ", ItemType, " with ID: ", filterBar.filterbaritemid));
                    ConfigurationLog.Write(e);

                    throw;
                }
            }

            return list;
        }

        /// <summary>
        /// Serializes all of the relationships for the specified item type and key.
        /// </summary>
        /// <param name="session">The session SDK object associated with the context for this operation.</param>
        /// <param name="context">The serialization context for this operation.</param>
        /// <param name="relationshipKey">The key for the relationship to be serialized.</param>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Meldanix.Core.Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            RepositoryRelationshipItemDataList list = null;

            if (relationshipKey == RelationshipKeys.WorkView.FilterBarItem.FilterBarSubFilter)
            {
                var query = new DynamicQuery();
                // Loads every sub-filter row at once, sorted by owning item and then by sequence,
                // so each item's sub-filters come out in display order.
                query.Add(Select.From<rmfilterbarsubfilters>().End);
                query.Add(Order.AscendingBy.Column(rmfilterbarsubfilters.Columns.FILTERBARITEMID).End);
                query.Add(Order.AscendingBy.Column(rmfilterbarsubfilters.Columns.SEQUENCEID).End);

                // Pairs the owning filter bar item ID with the sub-filter ID for each relationship
                // entry.
                list = CreateRelationshipList<rmfilterbarsubfilters>(relationshipKey, dataAccess, rmfilterbarsubfilters.Columns.FILTERBARITEMID, rmfilterbarsubfilters.Columns.SUBFILTERID, query);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.FilterBarItem.UserGroup)
            {
                var query = new DynamicQuery();
                query.Add(Select.From<rmusergobject>().End);
                // Object type 10 is the same value this handler passes to the user-group and
                // security calls for items; the filter bar handler uses 9 for bars.
                query.Add(Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(10L).End);

                list = CreateRelationshipList<rmusergobject>(relationshipKey, dataAccess, rmusergobject.Columns.RMOBJECTKEY, rmusergobject.Columns.USERGROUPNUM, query);
            }
            else
            {
                // Relationship keys not handled here fall through to the base class, which returns
                // its own list.
                return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
            }

            return list;
        }

        /// <summary>
        /// Executes the command on the specified item.
        /// </summary>
        /// <param name="itemType">The item type for the specified item.</param>
        /// <param name="command">The command to execute.</param>
        /// <param name="context">The save context for the current operation.</param>
        /// <param name="commandData">The command data for the current command.</param>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            rmfilterbaritem item = commandData.GetDataObject<rmfilterbaritem>();

            // The data object can be absent, for example on delete and user-group commands, so ID
            // mapping is skipped then.
            if (item != null)
            {
                // Both IDs are mapped before the switch so every branch works with IDs the save
                // context has resolved.
                item.filterbaritemid = context.AllocateIDIfRequired(RepositoryItemType.FilterBarItem, 0, item.filterbaritemid);
                item.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, item.filterid);
            }

            switch (command)
            {
                case (RepositoryCommandType)RepositoryCommandTypeWV.FilterBarItemCreate:
                    {
                        // The owning bar ID comes from a separate property, not from the data
                        // object, and goes through the same ID mapping.
                        item.filterbarid = context.AllocateIDIfRequired(RepositoryItemType.FilterBar, 0, commandData.GetProperty<long>(PropertyNames.FilterBarID));

                        //Used to make new items show up at the end of the order
                        item.sequenceid = dataAccess.GetMaximumSequenceId<rmfilterbaritem>(rmfilterbaritem.Columns.FILTERBARID, item.filterbarid) + 1;

                        // The sequence is set just before the insert: with a current maximum of 3
                        // for this bar, the new item gets 4 and sorts last.
                        dataAccess.CreateWVConfigurationObject(item);

                        break;
                    }
                case (RepositoryCommandType)RepositoryCommandTypeWV.FilterBarItemEdit:
                    {
                        // Collects the names of every column except the sequence column; that
                        // array is passed as the third argument of the legacy update.
                        var excludeColumns = item.ColumnValues.Where(o => !string.Equals(o.ColumnName, rmfilterbaritem.Columns.SEQUENCEID));

                        dataAccess.UpdateWVConfigurationObjectLegacy(item, null, excludeColumns.Select(o1 => o1.ColumnName).ToArray());
                        break;
                    }
                case (RepositoryCommandType)RepositoryCommandTypeWV.FilterBarItemDelete:
                    {
                        // Delete takes the item ID from the ID property rather than the data
                        // object.
                        var rmfilterbaritemid = context.AllocateIDIfRequired(RepositoryItemType.FilterBarItem, 0, commandData.GetProperty<long>(PropertyNames.ID));

                        // Sub-filter rows are removed first, by item ID, before the item row is
                        // looked up.
                        IModifierQuery updateQuery = Delete<rmfilterbarsubfilters>.Where
                            .Column(rmfilterbarsubfilters.Columns.FILTERBARITEMID)
                            .Equals.ConstantValue(rmfilterbaritemid).EndQuery;

                        dataAccess.DeleteWVConfigurationObjects<rmfilterbarsubfilters>(updateQuery, dataAccess.DataSourceName);

                        // The row is reloaded to learn its owning bar ID, which the renumbering
                        // below needs.
                        rmfilterbaritem DeletedRow = dataAccess.GetWVConfigurationObjectByID<rmfilterbaritem>(rmfilterbaritem.Columns.FILTERBARITEMID, rmfilterbaritemid);

                        // If no row matches, the sub-filter delete above has still run and nothing
                        // else happens.
                        if (DeletedRow != null)
                        {
                            dataAccess.DeleteWVConfigurationObject(DeletedRow);

                            //Delete the Security entries for the filterbar item as well.
                            DeleteSecurityEntries(dataAccess, 10, DeletedRow.filterbaritemid);

                            // Renumbers the bar's remaining items from 1 in their current order:
                            // sequences 1, 3, 4 left after deleting item 2 become 1, 2, 3.
                            WVFilterBarHandler.RefreshFilterBarItemSequence(DeletedRow.filterbarid, dataAccess);
                        }

                        break;
                    }
                case (RepositoryCommandType)RepositoryCommandTypeWV.FilterBarItemAddUserGroup:
                    {
                        AddUserGroupToItem(context, commandData, 10, RepositoryItemType.FilterBarItem);

                        break;
                    }
                // Uses the same object type 10 as the add branch, so adds and removes act on the
                // same security rows.
                case (RepositoryCommandType)RepositoryCommandTypeWV.FilterBarItemRemoveUserGroup:
                {
                    RemoveUserGroupFromItem(context, commandData, 10, RepositoryItemType.FilterBarItem);

                    break;
                }
            }

            // Every branch, and any command not matched by the switch, returns the same result.
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Returns the first validation error found, or null when the command may proceed.
        /// </summary>
        public override CommandValidationError Validate(Common.Core.Repository.RepositoryItemType commandItemType, Common.Core.Configuration.Repository.RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<Data.WVRepositoryDataAccess>();

            var item = commandData.GetDataObject<rmfilterbaritem>();

            long filterBarID = 0;
            long filterID = 0;

            // With no data object, no check runs and the method returns null.
            if (item != null)
            {
                filterID = item.filterid;
                // The filter the item points at is checked first; an error here is returned before
                // any application is looked at.
                var validation = WVDataBaseValidation.ApplicationLockValidation.ValidateFilter(dataAccess, filterID);

                if (validation != null)
                {
                    return validation;
                }

                filterBarID = item.filterbarid;
                // Finds every application link row for the item's filter bar, so a bar shared by
                // several applications is checked against each of them.
                var foundQuery = dataAccess.GetWVConfigurationObjects<rmapplicationfilterbars>(rmapplicationfilterbars.Columns.FILTERBARID, filterBarID);

                foreach (rmapplicationfilterbars app in foundQuery)
                {
                    // Stops at the first application that fails its lock check; later applications
                    // are not checked.
                    validation = WVDataBaseValidation.ApplicationLockValidation.ValidateApplication(dataAccess, app.rmapplicationid);

                    if (validation != null)
                    {
                        return validation;
                    }
                }
            }
            // Reached when no data object was supplied or when every check passed.
            return null;
        }
    }
}
