/*
 * Moves calendar view configuration rows between the WorkView database and repository item data,
 * and applies add, update and delete commands to them. Serialize emits one item per rmcalendarview
 * row, and SerializeRelationships adds the user group links and the ordered filter links with
 * their own user groups. ExecuteCommand settles the view ID through the save context, then sends
 * Add and Update to AddOrUpdateWVCalendar and Delete to DeleteWVCalendar. Security rows in
 * rmusergobject use object type 33 when keyed by a calendar view ID and 34 when keyed by a
 * calendar-filter link ID. Validate blocks a command when an application that uses the calendar
 * fails the application lock check.
 */
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Element = Meldanix.Types.Element;
using ElementList = Meldanix.Types.ElementList;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Repository handler for calendar views, built on the WorkView item base.
    /// </summary>
    internal class WVCalendarViewHandler : WVRepositoryItemBase
    {
        #region Constructor
        public WVCalendarViewHandler(RepositoryItemAttribute attrib) : base(attrib) { }
        #endregion

        #region Serialization Operations
        /// <inheritdoc />
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var item = new RepositoryItemDataList(ItemType);
            // The base class builds the where clause from the serialization context, so the rows
            // loaded can be narrowed by that context.
            DynamicQuery where = BuildInitialSerializeWhereClause<rmcalendarview>(context);
            IEnumerable<rmcalendarview> dataObject = dataAccess.LoadAll2<rmcalendarview>(where, dataAccess.DataSourceName);
            foreach (var data in dataObject)
            {
                try
                {
                    // Each row becomes its own item keyed by calendarviewid and carries the whole
                    // row object.
                    ServerRepositoryItemData serverRepositoryItemData = new ServerRepositoryItemData(data.calendarviewid);
                    serverRepositoryItemData.AddDataObject(data);
                    item.AddItem(serverRepositoryItemData);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + data.calendarviewid);
                    ConfigurationLog.Write(ex);
                    // The failure is logged with the view ID and then rethrown, so one bad row
                    // stops the whole serialization.
                    throw;
                }
            }
            return item;
        }

        /// <inheritdoc />
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // The user group relationship comes from type 33 rows: RMOBJECTKEY gives the owning
            // calendar view and USERGROUPNUM gives the linked group.
            if (relationshipKey == RelationshipKeys.WorkView.CalendarView.UserGroup)
            {
                DynamicQuery childWhere = new DynamicQuery();
                Select select = Select.From<rmusergobject>().End;
                childWhere.Add(select);
                Where where = Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(33L).End;
                childWhere.Add(where);
                return CreateRelationshipList<rmusergobject>(relationshipKey, dataAccess, rmusergobject.Columns.RMOBJECTKEY, rmusergobject.Columns.USERGROUPNUM, childWhere);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.CalendarView.Filter)
            {
                DynamicQuery childWhere = new DynamicQuery();
                Select select = Select.From<rmcalendarxfilter>().End;
                childWhere.Add(select);

                // Sorting by view and then by sequence keeps each view's filter list in its stored
                // display order when the rows are grouped by CALENDARVIEWID.
                childWhere.Add(Order.AscendingBy.Column(rmcalendarxfilter.Columns.CALENDARVIEWID).End);
                childWhere.Add(Order.AscendingBy.Column(rmcalendarxfilter.Columns.SEQUENCEID).End);

                Dictionary<long, List<rmcalendarxfilter>> dataObjects = dataAccess.LoadRelatedDataObjects<rmcalendarxfilter>(rmcalendarxfilter.Columns.CALENDARVIEWID, childWhere);
                DynamicQuery newQuery = new DynamicQuery();
                Select select1 = Select.From<rmusergobject>().End;
                newQuery.Add(select1);
                Where where1 = Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(34L).End;
                newQuery.Add(where1);
                // Type 34 rows are grouped by RMOBJECTKEY, which holds calendarviewfilterid, so
                // the lookup below finds the user groups of each single filter link.
                Dictionary<long, List<rmusergobject>> filter2UserGroupList = dataAccess.LoadRelatedDataObjects<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, newQuery);

                var relationshipList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                foreach (var result in dataObjects)
                {
                    var data = new RepositoryRelationshipItemData(result.Key);
                    data.AddRelationships<rmcalendarxfilter>(dataObjects, (ele, dObj) =>
                    {
                        List<rmusergobject> usergroups;
                        ElementList userGroupList = new ElementList("ID");
                        // A filter link with no type 34 rows still gets an empty UserGroupIds list
                        // rather than no entry.
                        if (filter2UserGroupList.TryGetValue(dObj.calendarviewfilterid, out usergroups))
                        {
                            foreach (var userGroup in usergroups)
                            {
                                var element = new Element();
                                element["ID"] = userGroup.usergroupnum;
                                userGroupList.AddFast(element);
                            }
                        }
                        // The relationship element exposes the filter's ID, not the link row's
                        // calendarviewfilterid.
                        ele["ID"] = dObj.filterid;
                        ele["UserGroupIds"] = userGroupList;
                    });
                    relationshipList.AddItem(data);
                }
                return relationshipList;
            }
            // Any other relationship key is handled by the base class.
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }
        #endregion

        /// <inheritdoc />
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            // WorkView CalendarView
            rmcalendarview calendarView = commandData.GetDataObject<rmcalendarview>();
            if (calendarView != null)
            {
                // The ID is passed through the context and the returned value replaces it, so
                // every later step uses the ID the context settles on.
                calendarView.calendarviewid = context.AllocateIDIfRequired(RepositoryItemType.CalendarView, 0, calendarView.calendarviewid);
            }
            else
            {
                calendarView = new rmcalendarview();
                // Without a data object, for example on a delete that only sends an ID, a bare row
                // is built from the "ID" property, which defaults to 0.
                calendarView.calendarviewid = context.AllocateIDIfRequired(RepositoryItemType.CalendarView, 0, commandData.GetProperty("ID", 0L));
            }

            // Add or update command
            if (command == RepositoryCommandType.Add || command == RepositoryCommandType.Update)
            {
                AddOrUpdateWVCalendar(command, dataAccess, calendarView, context, commandData);
            }

            // Delete command
            if (command == RepositoryCommandType.Delete)
            {
                DeleteWVCalendar(dataAccess, context, calendarView);
            }

            // The result is None for every command type.
            return ExecuteCommandResults.None;
        }

        /// <inheritdoc />
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmcalendarview item = commandData.GetDataObject<rmcalendarview>();

            // The ID to check comes from the data object when one is sent and otherwise from the
            // "ID" property.
            if (item is not null)
            {
                long id = item.calendarviewid;

                CommandValidationError validationError = checkApplicationsUsingThisCalendar(dataAccess, id);

                if (validationError is not null)
                {
                    return validationError;
                }
            }
            else
            {
                long id = commandData.GetProperty("ID", 0L);
                // A missing or zero "ID" property skips the check, so the command passes
                // validation.
                if (id > 0)
                {
                    CommandValidationError validationError = checkApplicationsUsingThisCalendar(dataAccess, id);

                    if (validationError is not null)
                    {
                        return validationError;
                    }
                }
            }
            return null;
        }

        private CommandValidationError checkApplicationsUsingThisCalendar(WVRepositoryDataAccess dataAccess, long calendarId)
        {
            // Loads every application whose CALENDARID equals this calendar view ID.
            DataObjectListBase<rmapplication> appsUsingThisCalendar = dataAccess.GetWVConfigurationObjects<rmapplication>(rmapplication.Columns.CALENDARID, calendarId);
            foreach (var app in appsUsingThisCalendar)
            {
                // First throws when no column has this name, so each loaded application must carry
                // that ID column.
                var appIdCol = app.ColumnValues.First(x => x.ColumnName == rmapplicationclasses.Columns.RMAPPLICATIONID);
                
                if (appIdCol.Value is not null)
                {
                    long appId = 0;
                    // If the value does not parse, appId stays 0 and is still passed to the lock
                    // validation.
                    long.TryParse(appIdCol.Value.ToString(), out appId);
                    CommandValidationError userError = ApplicationLockValidation.ValidateApplication(dataAccess, appId);
                    if (userError != null)
                    {
                        // The first application that fails the lock check ends the loop, and its
                        // error is returned.
                        return userError;
                    }
                }
            }

            return null;
        }

        #region Private Methods
        private ExecuteCommandResults AddOrUpdateWVCalendar(RepositoryCommandType command, WVRepositoryDataAccess dataAccess, rmcalendarview dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            var executionResults = ExecuteCommandResults.None;
            if (command == RepositoryCommandType.Add)
            {
                // The view row is written before the security and filter rows, which reference its
                // calendarviewid.
                dataAccess.CreateWVConfigurationObject(dbObject);
            }
            else if (command == RepositoryCommandType.Update)
            {
                dataAccess.UpdateWVConfigurationObject(dbObject);
            }

            #region Service UserGroups
            long[] dataUserGroups;
            var userGroupsData = commandData.GetInt64ArrayProperty("UserGroups");
            var userGroups = userGroupsData.ToList();
            // A non-empty "UserGroups" list is merged with the stored entries; an empty one clears
            // every type 33 entry for this view.
            if (userGroups.Count > 0)
            {
                List<long> toBeDeletedUGs = dataAccess.GetToBeDeletedrmUsergObject(33L,
                    dbObject.calendarviewid, userGroups);
                if (toBeDeletedUGs.Count > 0)
                {
                    dataAccess.DeleteWVConfigurationObjectByIDList<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, toBeDeletedUGs);
                }

                foreach (long userGroup in userGroups)
                {
                    // Each requested group is passed to UpdateOrAddSecurityEntry, so groups
                    // already stored are updated rather than added twice.
                    UpdateOrAddSecurityEntry(dataAccess, 33L, dbObject.calendarviewid, userGroup);
                }
            }
            else //empty user group list => uncheck all
            {
                IModifierQuery deleteFilterSecEntryQuery = Delete<rmusergobject>.Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.
                    ConstantValue(33L)
                    .And.Column(rmusergobject.Columns.RMOBJECTKEY).Equals.ConstantValue(dbObject.calendarviewid).EndQuery;
                dataAccess.DeleteWVConfigurationObjects<rmusergobject>(deleteFilterSecEntryQuery, dataAccess.DataSourceName);
            }
            #endregion

            #region Filter
            var filterIDs = commandData.GetInt64ArrayProperty("Filters");
            var addedFilterIds = new List<long>();
            var filtersChanged = false;
            // Filter order comes from array position: a "Filters" array of [50, 70] produces links
            // with sequenceid 1 and 2.
            for (int i = 0; i < filterIDs.Length; i++)
            {
                var filterID = filterIDs[i];

                long finalFilterID = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, filterID);

                rmcalendarxfilter calenderFilterLink = new rmcalendarxfilter
                {
                    filterid = finalFilterID,
                    calendarviewid = dbObject.calendarviewid,
                    sequenceid = i + 1
                };

                if (command == RepositoryCommandType.Add)
                {
                    // On Add every filter gets a new link row with an ID generated for the
                    // rmcalendarxfilter table.
                    calenderFilterLink.calendarviewfilterid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmcalendarxfilter>().TableName);
                    dataAccess.CreateWVConfigurationObject(calenderFilterLink);
                }
                else if (command == RepositoryCommandType.Update)
                {
                    var query = new DynamicQuery();
                    Select select = Select.From<rmcalendarxfilter>().End;
                    query.Add(select);
                    Where where = Where.Column(rmcalendarxfilter.Columns.CALENDARVIEWID).Equals.ConstantValue(dbObject.calendarviewid).End;
                    query.Add(where);

                    // The view's current links are reloaded on each pass, so links created earlier
                    // in this loop are found too.
                    var calFiltes = dataAccess.GetWVConfigurationObjectByIDList<rmcalendarxfilter>(query, dataAccess.DataSourceName);
                    // A filter not yet linked to this view gets a new link row; an existing one
                    // keeps its calendarviewfilterid and is rewritten with the new sequence.
                    if (!calFiltes.Any(x => x.filterid == calenderFilterLink.filterid))
                    {
                        //add the link to the filter
                        calenderFilterLink.calendarviewfilterid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmcalendarxfilter>().TableName);
                        dataAccess.CreateWVConfigurationObject(calenderFilterLink);
                    }
                    else
                    {
                        var columns = calFiltes.Where(x => x.filterid == calenderFilterLink.filterid);
                        if (columns != null)
                        {
                            calenderFilterLink.calendarviewfilterid = columns.ElementAt(0).calendarviewfilterid;
                        }

                        dataAccess.UpdateWVConfigurationObject(calenderFilterLink);
                    }
                }

                #region Service UserGroups
                // Each filter's user groups are read from a property named after its final ID, for
                // example "Filter_70" for filter 70.
                dataUserGroups = commandData.GetInt64ArrayProperty("Filter_" + finalFilterID);
                var filterUserGroups = dataUserGroups.ToList();

                List<long> removedDbUserGroups = null;
                if (filterUserGroups.Count > 0)
                {
                    // Type 34 security rows are keyed by the link's calendarviewfilterid, which is
                    // set above in both the Add and Update paths.
                    List<long> toBeDeletedUGs = dataAccess.GetToBeDeletedrmUsergObject(34L,
                        calenderFilterLink.calendarviewfilterid, filterUserGroups);
                    if (toBeDeletedUGs.Count > 0)
                    {
                        dataAccess.DeleteWVConfigurationObjectByIDList<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, toBeDeletedUGs);
                    }

                    // Only the requested groups that are not in the list returned for deletion are
                    // added or updated below.
                    removedDbUserGroups = filterUserGroups.Except(toBeDeletedUGs).ToList();
                }
                else //empty user group list => uncheck all
                {
                    // An empty group list removes every type 34 entry for this link.
                    IModifierQuery deleteFilterSecEntryQuery = Delete<rmusergobject>.Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.
                        ConstantValue(34L)
                        .And.Column(rmusergobject.Columns.RMOBJECTKEY).Equals.ConstantValue(calenderFilterLink.calendarviewfilterid).EndQuery;
                    dataAccess.DeleteWVConfigurationObjects<rmusergobject>(deleteFilterSecEntryQuery, dataAccess.DataSourceName);
                }

                if (removedDbUserGroups != null)
                {
                    foreach (long userGroup in removedDbUserGroups)
                    {
                        UpdateOrAddSecurityEntry(dataAccess, 34L, calenderFilterLink.calendarviewfilterid, userGroup);
                    }
                }
                #endregion

                // Collects the filter IDs kept in this save; on Update, links to any other filter
                // are removed below.
                addedFilterIds.Add(calenderFilterLink.filterid);
            }

            if (command == RepositoryCommandType.Update)
            {
                // When the "Filters" array is empty, addedFilterIds is empty and this block leaves
                // the existing links in place.
                if (addedFilterIds.Count > 0)
                {
                    // Asks for the FILTERID values linked to this view that are not among the
                    // filters just saved.
                    List<long> idsToBeDeleted = dataAccess.GetToBeDeletedIds<rmcalendarxfilter>(
                        new Tuple<DatabaseColumn, object>(rmcalendarxfilter.Columns.CALENDARVIEWID, dbObject.calendarviewid),
                        new Tuple<DatabaseColumn, List<long>>(rmcalendarxfilter.Columns.FILTERID, addedFilterIds));
                    if (idsToBeDeleted.Count > 0)
                    {
                        foreach (long idToBeDeleted in idsToBeDeleted)
                        {
                            // Each link is deleted by view and filter ID together, so the same
                            // filter linked to another view is untouched.
                            IModifierQuery deleteLinkQuery = Delete<rmcalendarxfilter>.Where.Column(rmcalendarxfilter.Columns.CALENDARVIEWID).Equals.
                                ConstantValue(dbObject.calendarviewid)
                                .And.Column(rmcalendarxfilter.Columns.FILTERID).Equals.ConstantValue(idToBeDeleted).EndQuery;
                            dataAccess.DeleteWVConfigurationObjects<rmcalendarxfilter>(deleteLinkQuery, dataAccess.DataSourceName);
                        }
                        filtersChanged = true;
                    }
                }
                // Only removals set filtersChanged; links added or updated already carry sequence
                // numbers from the loop.
                if (filtersChanged == true)
                {
                    RefreshCalendarFilterSequence(dbObject.calendarviewid, dataAccess);
                }
            }
            #endregion

            return executionResults;
        }

        private void DeleteWVCalendar(WVRepositoryDataAccess dataAccess, SaveContext context, rmcalendarview dbObject)
        {
            dbObject.calendarviewid = context.AllocateIDIfRequired(RepositoryItemType.CalendarView, 0, dbObject.calendarviewid);
            // Applications that point at this calendar are cleared to calendarid 0 before the view
            // row is removed.
            rmapplication updatedApp = new rmapplication
            {
                calendarid = 0
            };
            var query = Update<rmapplication>.Set
                .Column(rmapplication.Columns.CALENDARID).Equals.ConstantValue(updatedApp.calendarid).Where
                .Column(rmapplication.Columns.CALENDARID).Equals.ConstantValue(dbObject.calendarviewid).EndQuery;
            dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, query);

            var calFiltersQuery = new DynamicQuery();
            Select selectCalFilters = Select.From<rmcalendarxfilter>().End;
            calFiltersQuery.Add(selectCalFilters);
            Where whereCalFilters = Where.Column(rmcalendarxfilter.Columns.CALENDARVIEWID).Equals.ConstantValue(dbObject.calendarviewid).End;
            calFiltersQuery.Add(whereCalFilters);
            var calFilters = dataAccess.GetWVConfigurationObjectByIDList<rmcalendarxfilter>(calFiltersQuery, dataAccess.DataSourceName);
            // Filter-level security rows are keyed by link ID, so they are deleted while the link
            // rows are still there to read those IDs.
            foreach (var calFilter in calFilters)
            {
                DeleteSecurityEntries(dataAccess, 34L, calFilter.calendarviewfilterid);
            }
            // Children go before the parent: filter links, then the view's type 33 security rows,
            // then the view row.
            dataAccess.DeleteWVConfigurationObject<rmcalendarxfilter>(rmcalendarxfilter.Columns.CALENDARVIEWID, dbObject.calendarviewid);
            DeleteSecurityEntries(dataAccess, 33L, dbObject.calendarviewid);
            dataAccess.DeleteWVConfigurationObject<rmcalendarview>(rmcalendarview.Columns.CALENDARVIEWID, dbObject.calendarviewid);
        }

        /// <summary>
        /// Renumbers a view's filter links 1..n in their current order, closing gaps left by
        /// deletions.
        /// </summary>
        private void RefreshCalendarFilterSequence(long calendarViewID, WVRepositoryDataAccess dataAccess)
        {
            var query = new DynamicQuery();
            Select select2 = Select.From<rmcalendarxfilter>().End;
            query.Add(select2);
            Where where2 = Where.Column(rmcalendarxfilter.Columns.CALENDARVIEWID).Equals.ConstantValue(calendarViewID).End;
            query.Add(where2);
            // Sorting by sequence keeps the relative order; for example, stored sequences 1, 3, 4
            // become 1, 2, 3.
            query.Add(Order.AscendingBy.Column(rmcalendarxfilter.Columns.CALENDARVIEWID).End);
            query.Add(Order.AscendingBy.Column(rmcalendarxfilter.Columns.SEQUENCEID).End);
            var calendarFilters = dataAccess.GetWVConfigurationObjectByIDList<rmcalendarxfilter>(query, dataAccess.DataSourceName);
            for (int i = 0; i < calendarFilters.Count(); i++)
            {
                var calendarFilter = calendarFilters.ElementAt(i);
                calendarFilter.sequenceid = i + 1;
                // Every link is written back, including links whose sequence did not change.
                dataAccess.UpdateWVConfigurationObject(calendarFilter);
            }

        }
        #endregion
    }
}
