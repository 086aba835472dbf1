using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using FenteLor;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Data.DynamicQuery;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// The repository item handler for filter bars.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.FilterBar, typeof(rmfilterbar), rmfilterbar.ColumnNames.FILTERBARID, rmfilterbar.ColumnNames.FILTERBARTITLE)]
    [RepositoryCommand(RepositoryCommandType.FilterBarMoveItemSequence)]
    internal class WVFilterBarHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Renumbers every item on the given filter bar to a dense run starting at 1, keeping their
        /// current relative order. For example, stored sequences 2, 5, 9 become 1, 2, 3. Each item
        /// is written back with its own update, one per row, even when its number does not change.
        /// </summary>
        internal static void RefreshFilterBarItemSequence(long filterBarID, WVRepositoryDataAccess dataAccess)
        {
            // Ordering by the stored sequence is what keeps the existing relative order; without
            // it the renumbering would follow whatever order the rows come back in.
            IList<Order> orderByColumns = new List<Order>()
            {
                Order.AscendingBy.Column(rmfilterbaritem.Columns.SEQUENCEID).End
            };

            var filterBarItems = dataAccess.GetWVConfigurationObjectByIDList<rmfilterbaritem>(rmfilterbaritem.Columns.FILTERBARID, filterBarID, orderByColumns);

            int i = 0;
            foreach (rmfilterbaritem filterBarItem in filterBarItems)
            {
                // Sequence numbers are 1-based; the first item in order gets 1.
                filterBarItem.sequenceid = i + 1;
                dataAccess.UpdateWVConfigurationObject(filterBarItem);
                i++;
            }
        }

        /// <summary>
        /// Initializes a new instance of the WVFilterBarHandler class.
        /// </summary>
        /// <param name="attrib">The attributes which should be associated with this instance.</param>
        public WVFilterBarHandler(RepositoryItemAttribute attrib)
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

            // Only filter bars matching the context's initial serialize filter are exported. Each
            // filter bar becomes one item keyed by its filter bar ID.
            foreach (rmfilterbar filterBar in dataAccess.LoadAll2<rmfilterbar>(BuildInitialSerializeWhereClause<rmfilterbar>(context), dataAccess.DataSourceName))
            {
                try
                {
                    var item = new ServerRepositoryItemData(filterBar.filterbarid);

                    item.AddDataObject(filterBar);

                    list.AddItem(item);
                }
                catch (Exception e)
                {
                    // The ID is logged before rethrowing so the failing filter bar can be
                    // identified. The exception still propagates and aborts the whole export.
                    ConfigurationLog.Write(string.Concat("An error occured while serializing ", ItemType, " with ID: ", filterBar.filterbarid));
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

            // Each filter bar item row links its filter bar ID to its filter bar item ID. Ordering
            // by filter bar and then by sequence keeps each bar's items in display order in the
            // exported list.
            if (relationshipKey == RelationshipKeys.WorkView.FilterBar.FilterBarItem)
            {
                var query = new DynamicQuery();
                query.Add(Select.From<rmfilterbaritem>().End);
                query.Add(Order.AscendingBy.Column(rmfilterbaritem.Columns.FILTERBARID).End);
                query.Add(Order.AscendingBy.Column(rmfilterbaritem.Columns.SEQUENCEID).End);

                list = CreateRelationshipList<rmfilterbaritem>(relationshipKey, dataAccess, rmfilterbaritem.Columns.FILTERBARID, rmfilterbaritem.Columns.FILTERBARITEMID, query);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.FilterBar.UserGroup)
            {
                var query = new DynamicQuery();
                query.Add(Select.From<rmusergobject>().End);
                // Group links for filter bars are the user-group object rows with object type 9.
                // The same value is passed to AddUserGroupToItem and RemoveUserGroupFromItem
                // below, so they must agree.
                query.Add(Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(9L).End);

                list = CreateRelationshipList<rmusergobject>(relationshipKey, dataAccess, rmusergobject.Columns.RMOBJECTKEY, rmusergobject.Columns.USERGROUPNUM, query);
            }
            else
            {
                // Any other relationship key is left to the base handler.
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

            rmfilterbar r = commandData.GetDataObject<rmfilterbar>();

            // The data object is absent for commands that carry only properties, such as delete or
            // reorder. In that case r stays null and no ID is allocated.
            if (r != null)
            {
                // AllocateIDIfRequired maps the ID sent by the client to the ID used in the
                // database, allocating one when required. This must happen before the create or
                // edit below, which write r as it stands.
                r.filterbarid = context.AllocateIDIfRequired(RepositoryItemType.FilterBar, 0, r.filterbarid);
            }

            switch (command)
            {
                // Create depends on r being present; a create command without the filter bar data
                // object would fail at the insert.
                case (RepositoryCommandType)RepositoryCommandTypeWV.FilterBarCreate:
                    {
                        // The application ID goes through the same allocation, so a filter bar can
                        // be created in the same save as a new application. It defaults to 0 when
                        // the property is absent.
                        var applicationId = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty<long>(PropertyNames.ApplicationID, 0));
                        dataAccess.CreateWVConfigurationObject(r);

                        // The new bar is appended after the application's existing bars. For
                        // example, if the highest stored sequence is 4, the new link gets 5.
                        long sequence = dataAccess.GetMaximumSequenceId<rmapplicationfilterbars>(rmapplicationfilterbars.Columns.RMAPPLICATIONID, applicationId) + 1;

                        rmapplicationfilterbars aFB = new rmapplicationfilterbars()
                        {
                            rmapplicationfilterbarid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmapplicationfilterbars>().TableName),
                            rmapplicationid = applicationId,
                            filterbarid = r.filterbarid,
                            sequenceid = sequence
                        };

                        // The link row is written after the filter bar itself, so the filter bar
                        // ID it refers to already exists.
                        dataAccess.CreateWVConfigurationObject(aFB);

                        break;
                    }
                case (RepositoryCommandType)RepositoryCommandTypeWV.FilterBarEdit:
                    {
                        dataAccess.UpdateWVConfigurationObject(r);

                        break;
                    }
                case (RepositoryCommandType)RepositoryCommandTypeWV.FilterBarDelete:
                    {
                        DeleteItem(context, commandData);
                        break;
                    }
                case RepositoryCommandType.FilterBarMoveItemSequence:
                    {
                        UpdateFilterBarItemSequence(context, commandData);
                        break;
                    }
                case RepositoryCommandType.FilterBarAddUserGroup:
                    {
                        AddUserGroupToItem(context, commandData, 9, RepositoryItemType.FilterBar);
                        break;
                    }
                case RepositoryCommandType.FilterBarRemoveUserGroup:
                    {
                        RemoveUserGroupFromItem(context, commandData, 9, RepositoryItemType.FilterBar);
                        break;
                    }
            }

            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Deletes the entire filter bar.
        /// </summary>
        private void DeleteItem(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long objectId = context.AllocateIDIfRequired(RepositoryItemType.FilterBar, 0, commandData.GetProperty<long>(PropertyNames.ID));

            var list = dataAccess.GetWVConfigurationObjectByIDList<rmfilterbaritem>(rmfilterbaritem.Columns.FILTERBARID, objectId);
            // The IDs are collected first so that subfilters and security for every item can be
            // removed before the items themselves go.
            List<long> filterBarItemIDs = list.Select(x => x.filterbaritemid).ToList().Cast<long>().ToList();

            if (filterBarItemIDs.Count > 0)
            {
                // Subfilters are removed before the filter bar row goes, so none are left pointing
                // at the bar's items.
                dataAccess.DeleteWVConfigurationObjectByIDList<rmfilterbarsubfilters>(rmfilterbarsubfilters.Columns.FILTERBARITEMID, filterBarItemIDs);

                foreach (var filterbaritem in filterBarItemIDs)
                {
                    //Delete the Security entries for the filterbar item as well.
                    DeleteSecurityEntries(dataAccess, 10, filterbaritem);
                }
            }

            // These deletes remove the filter bar items and the application links, keyed by the
            // filter bar ID. The filter bar row itself is removed only after these rows are cleared.
            dataAccess.DeleteWVConfigurationObject<rmfilterbaritem>(rmfilterbaritem.Columns.FILTERBARID, objectId);
            dataAccess.DeleteWVConfigurationObject<rmapplicationfilterbars>(rmapplicationfilterbars.Columns.FILTERBARID, objectId);

            // Delete the main filter bar object
            rmfilterbar r = new rmfilterbar();
            // Only the key is set, since the delete needs nothing but the ID.
            r.filterbarid = objectId;
            dataAccess.DeleteWVConfigurationObject(r);

            // Delete the security for the filter bar
            DeleteSecurityEntries(dataAccess, 9, r.filterbarid);
        }

        /// <summary>
        /// Update the sequence of filter bar items.
        /// </summary>
        private void UpdateFilterBarItemSequence(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            // The filter bar ID is resolved with the Application item type, not FilterBar. Keep
            // this in mind if the ID mapping depends on the type.
            var filterBarID = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty<long>(PropertyNames.FilterBarID));
            // The array holds filter bar item IDs in their new display order. Position i is stored
            // as sequence i + 1.
            var orderedList = commandData.GetInt64ArrayProperty(PropertyNames.Sequence);

            for (int i = 0; i < orderedList.Length; i++)
            {
                var filterBarItemID = context.AllocateIDIfRequired(RepositoryItemType.FilterBarItem, 0, orderedList[i]);

                var item = new rmfilterbaritem { sequenceid = i + 1 };

                // The filter bar ID is part of the where clause, so an ID that belongs to another
                // bar updates no rows. Items left out of the array keep their old sequence, so
                // duplicates can arise.
                var updateWhereClause = Update<rmfilterbaritem>.Set
                    .Column(rmfilterbaritem.Columns.SEQUENCEID)
                    .Equals.ConstantValue(item.sequenceid)
                    .Where
                    .Column(rmfilterbaritem.Columns.FILTERBARID)
                    .Equals.ConstantValue(filterBarID)
                    .And
                    .Column(rmfilterbaritem.Columns.FILTERBARITEMID)
                    .Equals.ConstantValue(filterBarItemID)
                    .EndQuery;

                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateWhereClause);
            }
        }

        /// <summary>
        /// Validate command data prior to applying changes.
        /// </summary>
        /// <param name="commandItemType">The item type for the specified item.</param>
        /// <param name="command">The command to validate.</param>
        /// <param name="context">The save context for the current operation.</param>
        /// <param name="commandData">The command data for the current command.</param>
        public override CommandValidationError Validate(Common.Core.Repository.RepositoryItemType commandItemType, Common.Core.Configuration.Repository.RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            var filterBar = commandData.GetDataObject<rmfilterbar>();
            var applicationID = commandData.GetProperty<long>(PropertyNames.ApplicationID, 0);

            // The lock check runs only when an application ID is supplied. Commands without one,
            // or with 0, pass validation here.
            if (applicationID > 0)
            {
                var validation = WVDataBaseValidation.ApplicationLockValidation.ValidateApplication(dataAccess, applicationID);

                if (validation != null)
                {
                    return validation;
                }
            }
            return null;
        }
    }
}
