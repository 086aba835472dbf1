/*
 * Turns WorkView filters into repository item data and applies repository add, update, delete,
 * enable and remove commands back to the filter tables. Serialize reads six kinds of child rows
 * into dictionaries keyed by filter id, then loads the exported filters and attaches each filter's
 * children to one item. For saves, ExecuteAlterCommand and ExecuteCommand each run the filter and
 * its children through the context's ID allocator. ExecuteAlterCommand manages the reporting view
 * named "rm_" plus the friendly name. ExecuteCommand writes rows through AddOrUpdateFilter, which
 * syncs every child kind through the generic AddOrUpdateFilterAttributes and its type-switching
 * factory, or removes the filter with the DeleteFilter cascade.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Entity;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.Common.Core.Configuration.Repository;
using DynamicQuery = Meldanix.Data.DynamicQuery.DynamicQuery;
using static Meldanix.Common.Core.ServiceProvider;
using WorkViewUtilities = Meldanix.Common.Core.WorkView.WorkViewUtilities;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Filter management class for serialization and save (for all filter operations)
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.Filter, typeof(rmfilter), "filterid", "rmfiltername")]
    class WVFilterHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Hands the registration attribute to the base class; the attribute on this class pairs
        /// the handler with the rmfilter table, its filterid key column and its rmfiltername name
        /// column.
        /// </summary>
        public WVFilterHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        #region Serialization

        /// <summary>
        /// Ensures a string is SQL safe.
        /// </summary>
        /// <param name="source">The source.</param>
        private void ensureStringIsSQLSafe(string source)
        {
            // Passes the text and a localized error message to the shared SQL-character check;
            // this method returns nothing, so any rejection has to come from that utility itself.
            // Callers run it on view names because those names are built by string formatting and
            // then used in create and drop view calls.
            WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(source, Strings.GetString("STR_WV_INVALID_SQL_IN_TOKEN"));
        }

        /// <summary>
        /// Builds the export in two passes. Child rows are grouped first, so each filter can then
        /// be completed by dictionary lookups rather than by one query per filter. For example,
        /// constraint rows (filter 7, c1), (filter 7, c2), (filter 9, c3) become {7: [c1, c2], 9:
        /// [c3]}, and filter 7's item then gets c1 and c2 attached.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // The result list is typed with this handler's item type, which is also the type named
            // in the error log below.
            RepositoryItemDataList retVal = new RepositoryItemDataList(ItemType);
            // The WorkView-specific data access supplies the joined child/parent queries; the
            // plain dataAccess parameter is used later for the filter rows themselves.
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            // First, load all our child data
            Dictionary<long, List<rmfilterentryattribute>> filterAttributes = new Dictionary<long, List<rmfilterentryattribute>>();
            // Each dictionary maps a filter id to the child rows of one table, in the order the
            // joined query returned them.
            Dictionary<long, List<rmfilterconstraint>> filterConstraints = new Dictionary<long, List<rmfilterconstraint>>();
            Dictionary<long, List<rmfiltersort>> filterSorts = new Dictionary<long, List<rmfiltersort>>();
            Dictionary<long, List<rmfilterviewattribute>> filterViews = new Dictionary<long, List<rmfilterviewattribute>>();
            Dictionary<long, List<rmdoctypeassociation>> documentTypes = new Dictionary<long, List<rmdoctypeassociation>>();
            Dictionary<long, List<rmunityscript>> unityScripts = new Dictionary<long, List<rmunityscript>>();

            // Each joined row carries both the child object and its parent rmfilter. A row is
            // grouped only when both objects are present, so a child whose parent is missing from
            // the join is dropped.
            foreach (var joinedData in wvDataAccess.ExecuteFilterSerilizationQuery(WVTableKeys.rmfilterviewattribute))
            {
                var filterViewChild = joinedData.GetDataObject<rmfilterviewattribute>();
                var item = joinedData.GetDataObject<rmfilter>();

                if (filterViewChild != null && item != null)
                {
                    List<rmfilterviewattribute> filterViewAttributeList;
                    // The first child seen for a filter id creates that filter's list; later
                    // children for the same id are appended to the same list.
                    if (!filterViews.TryGetValue(item.filterid, out filterViewAttributeList))
                    {
                        filterViewAttributeList = new List<rmfilterviewattribute>();
                        filterViewAttributeList.Add(filterViewChild);
                        filterViews.Add(item.filterid, filterViewAttributeList);
                    }
                    else
                    {
                        filterViewAttributeList.Add(filterViewChild);
                        filterViews[item.filterid] = filterViewAttributeList;
                    }
                }
            }

            foreach (var joinedData in wvDataAccess.ExecuteFilterSerilizationQuery(WVTableKeys.rmfilterconstraint))
            {
                // Same grouping as above, here for constraint rows; these are attached below under
                // the "modifiers" label.
                var filterViewChild = joinedData.GetDataObject<rmfilterconstraint>();
                var item = joinedData.GetDataObject<rmfilter>();

                if (filterViewChild != null && item != null)
                {
                    List<rmfilterconstraint> filterViewChildList;
                    if (!filterConstraints.TryGetValue(item.filterid, out filterViewChildList))
                    {
                        filterViewChildList = new List<rmfilterconstraint>();
                        filterViewChildList.Add(filterViewChild);
                        filterConstraints.Add(item.filterid, filterViewChildList);
                    }
                    else
                    {
                        filterViewChildList.Add(filterViewChild);
                        filterConstraints[item.filterid] = filterViewChildList;
                    }
                }
            }

            foreach (var joinedData in wvDataAccess.ExecuteFilterSerilizationQuery(WVTableKeys.rmfiltersort))
            {
                // Sort rows are grouped the same way and attached below as the filter's
                // "expressions".
                var filterViewChild = joinedData.GetDataObject<rmfiltersort>();
                var item = joinedData.GetDataObject<rmfilter>();

                if (filterViewChild != null && item != null)
                {
                    List<rmfiltersort> filterViewChildList;
                    if (!filterSorts.TryGetValue(item.filterid, out filterViewChildList))
                    {
                        filterViewChildList = new List<rmfiltersort>();
                        filterViewChildList.Add(filterViewChild);
                        filterSorts.Add(item.filterid, filterViewChildList);
                    }
                    else
                    {
                        filterViewChildList.Add(filterViewChild);
                        filterSorts[item.filterid] = filterViewChildList;
                    }
                }
            }

            foreach (var joinedData in wvDataAccess.ExecuteFilterSerilizationQuery(WVTableKeys.rmfilterentryattribute))
            {
                // Entry attribute rows, keyed by the parent filter's id rather than by any id on
                // the child.
                var filterAttributeChild = joinedData.GetDataObject<rmfilterentryattribute>();
                var item = joinedData.GetDataObject<rmfilter>();

                if (filterAttributeChild != null && item != null)
                {
                    List<rmfilterentryattribute> filterAttributeList;
                    if (!filterAttributes.TryGetValue(item.filterid, out filterAttributeList))
                    {
                        filterAttributeList = new List<rmfilterentryattribute>();
                        filterAttributeList.Add(filterAttributeChild);
                        filterAttributes.Add(item.filterid, filterAttributeList);
                    }
                    else
                    {
                        filterAttributeList.Add(filterAttributeChild);
                        filterAttributes[item.filterid] = filterAttributeList;
                    }
                }
            }


            // Document Types block
            foreach (var joinedData in wvDataAccess.ExecuteFilterSerilizationQuery(WVTableKeys.rmdoctypeassociation))
            {
                // Document type associations are keyed by the joined rmfilter's filterid, the same
                // key used for every other child kind.
                var filterAttributeChild = joinedData.GetDataObject<rmdoctypeassociation>();
                var item = joinedData.GetDataObject<rmfilter>();

                if (filterAttributeChild != null && item != null)
                {
                    List<rmdoctypeassociation> filterAttributeList;
                    if (!documentTypes.TryGetValue(item.filterid, out filterAttributeList))
                    {
                        filterAttributeList = new List<rmdoctypeassociation>();
                        filterAttributeList.Add(filterAttributeChild);
                        documentTypes.Add(item.filterid, filterAttributeList);
                    }
                    else
                    {
                        filterAttributeList.Add(filterAttributeChild);
                        documentTypes[item.filterid] = filterAttributeList;
                    }
                }
            }

            // Unity Script Events block
            foreach (var joinedData in wvDataAccess.ExecuteFilterSerilizationQuery(WVTableKeys.rmunityscript))
            {
                // Unity script rows are keyed like the other children, so each filter's script
                // events travel with its exported item.
                var unityScriptEventChild = joinedData.GetDataObject<rmunityscript>();
                var item = joinedData.GetDataObject<rmfilter>();

                if (unityScriptEventChild != null && item != null)
                {
                    List<rmunityscript> unityScriptEvents;
                    if (!unityScripts.TryGetValue(item.filterid, out unityScriptEvents))
                    {
                        unityScriptEvents = new List<rmunityscript>();
                        unityScriptEvents.Add(unityScriptEventChild);
                        unityScripts.Add(item.filterid, unityScriptEvents);
                    }
                    else
                    {
                        unityScriptEvents.Add(unityScriptEventChild);
                        unityScripts[item.filterid] = unityScriptEvents;
                    }
                }
            }
            

            // Second, we will load the filter records
            DynamicQuery filterDynamicQuery = BuildInitialSerializeWhereClause<rmfilter>(context);
            // These two conditions are joined with Or inside parentheses. Combined with the initial
            // where clause, they restrict the export to filters whose USERNUM is 0 or null, which
            // keeps user-owned filters out of the repository export.
            filterDynamicQuery.AddWhereLeftParenthesis();
            // The Connector.And on the first condition joins the parenthesized group to the
            // initial where clause, and Connector.Or joins the null test inside the group.
            filterDynamicQuery.Add(Where.Column(rmfilter.Columns.USERNUM).Equals.ConstantValue(0).End,
                                 Connector.And);
            filterDynamicQuery.Add(Where.Column(rmfilter.Columns.USERNUM).Is.Null.End,
                Connector.Or);
            filterDynamicQuery.AddWhereRightParenthesis();
            // Only filters returned by this query produce items. A dictionary entry whose filter
            // id is not among them is never attached and is simply discarded.
            foreach (var filter in dataAccess.LoadAll2<rmfilter>(filterDynamicQuery, dataAccess.DataSourceName))
            {
                // Any failure while building one filter's item is logged with the item type and
                // filter id and then rethrown, so one failing filter stops the whole serialization
                // rather than being skipped.
                try
                {
                    // The repository item is identified by the filter's own id, the same key the
                    // child dictionaries use.
                    var item = new ServerRepositoryItemData(filter.filterid);
                    item.AddDataObject(filter);

                    List<rmfilterentryattribute> fAttr;
                    // Attach any attributes to the main item object
                    if (filterAttributes.TryGetValue(filter.filterid, out fAttr))
                    {
                        // A filter with no rows of a given child kind has no dictionary entry, so
                        // nothing is attached for that kind and no empty list is added.
                        item.AddDataObjects(fAttr);
                    }

                    // Attach any modifiers to the main item object
                    List<rmfilterconstraint> fMod;
                    if (filterConstraints.TryGetValue(filter.filterid, out fMod))
                    {
                        item.AddDataObjects(fMod);
                    }

                    // Attach any expressions to the main item object
                    List<rmfiltersort> fExp;
                    if (filterSorts.TryGetValue(filter.filterid, out fExp))
                    {
                        item.AddDataObjects(fExp);
                    }

                    // Attach any visual attributes to the main item object
                    List<rmfilterviewattribute> fVisAttr;
                    if (filterViews.TryGetValue(filter.filterid, out fVisAttr))
                    {
                        item.AddDataObjects(fVisAttr);
                    }

                    // Attach any document types to the main item object
                    List<rmdoctypeassociation> fDocTypes;
                    if (documentTypes.TryGetValue(filter.filterid, out fDocTypes))
                    {
                        item.AddDataObjects(fDocTypes);
                    }

                    // Attach any unity scripts to the main item object
                    List<rmunityscript> filterUnityScripts;
                    if (unityScripts.TryGetValue(filter.filterid, out filterUnityScripts))
                    {
                        item.AddDataObjects(filterUnityScripts);
                    }

                    // The item is added only after all six child kinds have been attached.
                    retVal.AddItem(item);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + filter.filterid);
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Filters need their own handling for the WSDL and LOB relationships; every other
        /// relationship key falls through to the base implementation.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // This branch queries rmwsdlinfo directly instead of using the generic relationship
            // lookup.
            if (relationshipKey == RelationshipKeys.WorkView.Filter.WsdlInfo)
            {
                // This is a special case for filter's - we need to use id to record ID
                // instead of objecttype to record ID for the filter case
                DynamicQuery dq = new DynamicQuery();

                Select s = Select.From<rmwsdlinfo>().End;
                dq.Add(s);

                // Restricts rows to those whose OBJECTTYPE is the filter object type. OBJECTID and
                // WSDLCONFIGID are then passed as the two columns that make up the
                // id-to-related-ids dictionary.
                Where w = Where.Column(rmwsdlinfo.Columns.OBJECTTYPE).Equals.ConstantValue((long)ObjectType.Filter).End;
                dq.Add(w);
                Dictionary<long, List<long>> relatedItemIDs = dataAccess.LoadRelationshipIDs<rmwsdlinfo>(rmwsdlinfo.Columns.OBJECTID, rmwsdlinfo.Columns.WSDLCONFIGID, dq);

                // The dictionary of long to list of long is converted into the relationship list
                // for the requested key.
                return CreateRelationshipList(relationshipKey, relatedItemIDs);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Filter.LobInfo)
            {
                // This is a special case for filter's - we need to use id to record ID
                // instead of objecttype to record ID for the filter case
                DynamicQuery dq = new DynamicQuery();

                Select s = Select.From<rmlobinfo>().End;
                dq.Add(s);

                Where w = Where.Column(rmlobinfo.Columns.OBJECTTYPE).Equals.ConstantValue((long)ObjectType.Filter).End;
                dq.Add(w);
                // Same pattern as the WSDL case, using rmlobinfo with OBJECTID and LOBCONFIGID,
                // filtered to the filter object type.
                Dictionary<long, List<long>> relatedItemIDs = dataAccess.LoadRelationshipIDs<rmlobinfo>(rmlobinfo.Columns.OBJECTID, rmlobinfo.Columns.LOBCONFIGID, dq);

                return CreateRelationshipList(relationshipKey, relatedItemIDs);
            }


            // Every relationship key other than the two above uses the base class's default
            // lookup.
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        #endregion Serialization

        #region Save

        /// <summary>
        /// Handles the alter phase of a save, which here only affects the database view. The filter
        /// and its children are remapped so that the in-memory IFilter used to build the view
        /// carries the same IDs and data addresses the saved rows will have.
        /// </summary>
        public override void ExecuteAlterCommand(RepositoryItemType commandItemType,
                                                  RepositoryCommandType command,
                                                  SaveContext context,
                                                  RepositoryCommandData commandData, AlterCommandMemento alterQueryMemento)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            // The command may or may not carry the full rmfilter row; both cases are handled
            // below.
            rmfilter filter = commandData.GetDataObject<rmfilter>();

            if (filter != null)
            {
                // Each ID goes through the context's allocator for its own item type, and the
                // returned value replaces the field. Filter, class, catalog folder and open-as
                // class IDs are all remapped before anything reads them.
                filter.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, filter.filterid);
                filter.classid = context.AllocateIDIfRequired(RepositoryItemType.Class, 0, filter.classid);
                filter.hscatalognum = context.AllocateIDIfRequired(RepositoryItemType.MACFolder, 0, filter.hscatalognum);
                filter.openasclass = context.AllocateIDIfRequired(RepositoryItemType.Class, 0, filter.openasclass);
            }
            else
            {
                // Without an rmfilter object, a new one carries only the remapped ID taken from
                // the "ID" property, which defaults to 0. That is enough for the delete branch,
                // which reads the stored row by this ID.
                filter = new rmfilter();
                filter.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, commandData.GetProperty("ID", 0L));
            }
            // Arrays are materialized once, so the objects edited here are the same ones handed to
            // CreateFilter below rather than a fresh enumeration.
            rmfilterentryattribute[] filterAttributes = commandData.GetDataObjects<rmfilterentryattribute>().ToArray();
            foreach (rmfilterentryattribute attr in filterAttributes)
            {
                // The data address is run through the WorkView remapping for this save context,
                // and the child's filterid goes through the same allocator as the parent. Parent
                // and child therefore agree on the filter ID.
                attr.dataaddress = WVUtilities.GetAttributeUpdatedDataAddress(attr.dataaddress, context);
                attr.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, attr.filterid);
            }
            // Constraint rows get the same data address and filter ID remapping as entry
            // attributes.
            rmfilterconstraint[] filterModifiers = commandData.GetDataObjects<rmfilterconstraint>().ToArray();
            foreach (rmfilterconstraint mod in filterModifiers)
            {
                mod.dataaddress = WVUtilities.GetAttributeUpdatedDataAddress(mod.dataaddress, context);
                mod.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, mod.filterid);
            }
            // Sort rows are remapped the same way before they are used to build the filter.
            rmfiltersort[] filterExpressions = commandData.GetDataObjects<rmfiltersort>().ToArray();
            foreach (rmfiltersort expr in filterExpressions)
            {
                expr.dataaddress = WVUtilities.GetAttributeUpdatedDataAddress(expr.dataaddress, context);
                expr.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, expr.filterid);
            }
            // View attributes are remapped too; their data addresses are also the values checked
            // for duplicates in the update branch.
            rmfilterviewattribute[] filterViewAttributes = commandData.GetDataObjects<rmfilterviewattribute>().ToArray();
            foreach (rmfilterviewattribute attr in filterViewAttributes)
            {
                attr.dataaddress = WVUtilities.GetAttributeUpdatedDataAddress(attr.dataaddress, context);
                attr.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, attr.filterid);
            }

            // Only view management happens here. Any command type other than add, update or delete
            // does nothing in this phase.
            switch (command)
            {
                case RepositoryCommandType.AddItem:
                    // A view is created only when a friendly name is set; for example, friendly
                    // name "Claims" gives the view name "rm_Claims". The name is checked for
                    // illegal SQL characters before anything is built.
                    if (StringUtils.IsNotNullOrEmpty(filter.friendlyname))
                    {
                        var viewName = string.Format("rm_{0}", filter.friendlyname);
                        ensureStringIsSQLSafe(viewName);
                        // Builds a runtime filter from the remapped row and all four child arrays;
                        // the view is generated from this object, not from the database.
                        IFilter newFilter = GetRequiredService<IWorkViewUtility>().CreateFilter(context.Session, filter, filterViewAttributes, filterExpressions, filterModifiers, filterAttributes);

                        // When the filter has no resolvable class, the class cache for this data
                        // source is cleared and Class is read a second time. An exception is
                        // thrown only if it is still null after that.
                        if (newFilter.Class == null)
                        {
                            GetRequiredService<IClassProvider>().ClearCache(context.Session.DataSourceName);
                            if (newFilter.Class == null)
                            {
                                throw new InvalidOperationException(String.Format(
                                "can not create reporting name view {0} for filter {1} as parent  should be saved first before creating filter query ",
                                filter.friendlyname,newFilter.Name));
                            }
                        }

                        // Create Filter agnostic view
                        wvDataAccess.CreateFilterUserFriendlyView(newFilter, context.Session, viewName);
                        
                    }
                    break;

                // Update compares the stored filter with the incoming one. The old view is always
                // dropped; a new view is created only if the incoming friendly name is non-empty.
                case RepositoryCommandType.UpdateItem:

                    // The stored row supplies the current friendly name, which is used to build
                    // the name of the view to drop.
                    var currentFilter = wvDataAccess.GetWVConfigurationObjectByID<rmfilter>(rmfilter.Columns.FILTERID, filter.filterid);

                    var viewName_curfilter = String.Format("rm_{0}", currentFilter.friendlyname);
                    ensureStringIsSQLSafe(viewName_curfilter);
                    // Clearing the friendly name removes the existing view and creates none.
                    if (StringUtils.IsNullOrEmpty(filter.friendlyname))
                    {
                        // Check to see if we need to remove the view (if one exists)
                        wvDataAccess.DropFilterUserFriendlyView(context.Session, viewName_curfilter);
                    }
                    else if (StringUtils.IsNotNullOrEmpty(filter.friendlyname))
                    {
                        var viewName_newFilter = String.Format("rm_{0}", filter.friendlyname);
                        ensureStringIsSQLSafe(viewName_newFilter);
                        // The old view is dropped before the duplicate check and before the
                        // rebuild. If either of those throws, the filter is left with no view.
                        wvDataAccess.DropFilterUserFriendlyView(context.Session, viewName_curfilter);
                        // The view cannot have two columns from the same data address; for
                        // example, two view attributes that both resolve to the same address raise
                        // the localized exception naming the view and the filter.
                        if (!EnumerableUtils.IsDistinct(filterViewAttributes, x => x.dataaddress))
                            throw new InvalidOperationException(Strings.GetString("STR_RC_REPORTVIEW_SAMEATTR_EXCEP1",viewName_newFilter,filter.rmfiltername));
                        // Same build-and-check sequence as the add branch, but with a different
                        // localized message when the class cannot be resolved.
                        IFilter targetFilter =  GetRequiredService<IWorkViewUtility>().CreateFilter(context.Session, filter, filterViewAttributes, filterExpressions, filterModifiers, filterAttributes);
                        
                        if (targetFilter.Class == null)
                        {
                            GetRequiredService<IClassProvider>().ClearCache(context.Session.DataSourceName);
                            if (targetFilter.Class == null)
                            {
                                throw new InvalidOperationException(Strings.GetString("STR_OS_REPORTVIEW_RESET_APPSERVER"));
                            }
                        }

                        // Create Filter agnostic view
                        wvDataAccess.CreateFilterUserFriendlyView(targetFilter, context.Session, viewName_newFilter);
                    }
                    break;
                // In this phase delete only drops the view, using the friendly name of the stored
                // row; the table rows are removed by DeleteFilter in ExecuteCommand's delete
                // branch.
                case RepositoryCommandType.DeleteItem:
                    var dbObject = wvDataAccess.GetWVConfigurationObjectByID<rmfilter>(rmfilter.Columns.FILTERID, filter.filterid);
                    DeleteFilterAlterCommand(context, dbObject);
                    break;

            }
        }
      
        /// <summary>
        /// Checks the application lock on the filter first and returns that error if there is one.
        /// Otherwise it returns the result of the class lock check. When the command has no
        /// rmfilter object, the class ID passed to that check stays 0.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType,
                                                        RepositoryCommandType command,
                                                        SaveContext context,
                                                        RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            long filterID = 0;
            long classID = 0;

            rmfilter filter = commandData.GetDataObject<rmfilter>();
            if (filter != null)
            {
                filterID = filter.filterid;
                classID = filter.classid;
            }
            else
            {
                filterID = commandData.GetProperty("ID", 0L);
            }

            var err = ApplicationLockValidation.ValidateFilter(wvDataAccess, filterID);
            if (err != null)
            {
                return err;
            }

            return ApplicationLockValidation.ValidateClass(wvDataAccess, classID);
        }

        /// <summary>
        /// This handler's alter phase has no memento state to undo.
        /// </summary>
        public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento memento)
        {
            //Nothing special is required
        }


        #region static methods
        /// <summary>
        /// Deletes a filter furing alter phase
        /// </summary>
        /// <param name="context"></param>
        /// <param name="dbObject"></param>
        internal static void DeleteFilterAlterCommand(SaveContext context, rmfilter dbObject)
        {
            // Drops the reporting view for the stored filter. The raw friendly name is checked
            // here, rather than the formatted view name checked in the alter branches.
            var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(dbObject.friendlyname, Strings.GetString("STR_WV_INVALID_SQL_IN_TOKEN"));
            var viewName = string.Format("rm_{0}", dbObject.friendlyname);
            wvDataAccess.DropFilterUserFriendlyView(context.Session, viewName);
        }
        /// <summary>
        /// Deletes a filter along with dependent items
        /// </summary>
        /// <param name="context"></param>
        /// <param name="dbObject"></param>
        internal static void DeleteFilter(SaveContext context, rmfilter dbObject)
        {
            // Context overload of the cascade; it always uses the default deep cascade.
            var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            DeleteFilter(wvDataAccess, dbObject);
        }

        /// <summary>
        /// Deletes a filter along with dependent items
        /// </summary>
        /// <param name="dataAccess"></param>
        /// <param name="dbObject"></param>
        /// <param name="deepCascade"></param>
        internal static void DeleteFilter(WVRepositoryDataAccess dataAccess, rmfilter dbObject, bool deepCascade = true)
        {
            // Removes the filter's rows in a fixed order: its four child tables first, then filter
            // bar data when deepCascade is set, then display properties, unity scripts, document
            // type associations, user overrides, the rmfilter row itself and finally workflow
            // events. Each delete is keyed on the filter's id.
            IModifierQuery RESULT1 = Delete<rmfilterentryattribute>.Where.Column(rmfilterentryattribute.Columns.FILTERID)
                                       .Equals.ConstantValue(dbObject.filterid).EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmfilterentryattribute>(RESULT1, dataAccess.DataSourceName);

            IModifierQuery RESULT2 = Delete<rmfiltersort>.Where.Column(rmfiltersort.Columns.FILTERID)
                                     .Equals.ConstantValue(dbObject.filterid).EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmfiltersort>(RESULT2, dataAccess.DataSourceName);

            IModifierQuery RESULT3 = Delete<rmfilterconstraint>.Where.Column(rmfilterconstraint.Columns.FILTERID)
                                    .Equals.ConstantValue(dbObject.filterid).EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmfilterconstraint>(RESULT3, dataAccess.DataSourceName);

            IModifierQuery RESULT4 = Delete<rmfilterviewattribute>.Where.Column(rmfilterviewattribute.Columns.FILTERID)
                                     .Equals.ConstantValue(dbObject.filterid).EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmfilterviewattribute>(RESULT4, dataAccess.DataSourceName);

            // With deepCascade false, filter bar items, their subfilters and workflow events are
            // left in place; everything else is still deleted.
            if (deepCascade)
            {
                // Security entries are removed for the single filter bar item found by filter id,
                // before the bar item rows are deleted. The bar item id is needed for that lookup.
                var filterbarItem = dataAccess.GetWVConfigurationObjectByID<rmfilterbaritem>(rmfilterbaritem.Columns.FILTERID, dbObject.filterid);
                if (filterbarItem != null)
                {
                    DeleteSecurityEntries(dataAccess, (long)ObjectType.FilterBar, filterbarItem.filterbaritemid);
                }
                IModifierQuery RESULT5 = Delete<rmfilterbaritem>.Where.Column(rmfilterbaritem.Columns.FILTERID)
                                     .Equals.ConstantValue(dbObject.filterid).EndQuery;
                dataAccess.DeleteWVConfigurationObjects<rmfilterbaritem>(RESULT5, dataAccess.DataSourceName);

                IModifierQuery RESULT6 = Delete<rmfilterbarsubfilters>.Where.Column(rmfilterbarsubfilters.Columns.FILTERID)
                                    .Equals.ConstantValue(dbObject.filterid).EndQuery;
                dataAccess.DeleteWVConfigurationObjects<rmfilterbarsubfilters>(RESULT6, dataAccess.DataSourceName);
            }

            // Display properties are stored under a context id and context type; both the filter
            // bar navigator context and the filter context are cleared for this id.
            IModifierQuery RESULT7 = Delete<rmdisplayobjprops>.Where.Column(rmdisplayobjprops.Columns.CONTEXTID)
                                     .Equals.ConstantValue(dbObject.filterid).And
                                     .Column(rmdisplayobjprops.Columns.CONTEXTTYPE)
                                     .Equals.ConstantValue(ContextType.FilterBarNavigator).EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmdisplayobjprops>(RESULT7, dataAccess.DataSourceName);

            IModifierQuery RESULT8 = Delete<rmdisplayobjprops>.Where.Column(rmdisplayobjprops.Columns.CONTEXTID)
                                     .Equals.ConstantValue(dbObject.filterid).And
                                     .Column(rmdisplayobjprops.Columns.CONTEXTTYPE)
                                     .Equals.ConstantValue(ContextType.Filter).EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmdisplayobjprops>(RESULT8, dataAccess.DataSourceName);

            // Unity scripts are matched by object type and object key rather than by a filterid
            // column.
            IModifierQuery RESULT9 = Delete<rmunityscript>.Where
                                        .Column(rmunityscript.Columns.OBJECTTYPE)
                                        .Equals.ConstantValue((long)ObjectType.Filter).And
                                        .Column(rmunityscript.Columns.OBJECTKEY)
                                        .Equals.ConstantValue(dbObject.filterid).EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmunityscript>(RESULT9, dataAccess.DataSourceName);

            // Document type associations use RMOBJECTKEY and association type 2L, the same pair
            // AddOrUpdateFilterAttributes uses to find this filter's associations.
            IModifierQuery RESULT10 = Delete<rmdoctypeassociation>.Where
                                        .Column(rmdoctypeassociation.Columns.RMOBJECTKEY)
                                        .Equals.ConstantValue(dbObject.filterid).And
                                        .Column(rmdoctypeassociation.Columns.ASSOCIATIONTYPE)
                                        .Equals.ConstantValue(2L).EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmdoctypeassociation>(RESULT10,dataAccess.DataSourceName);


            // Per-user overrides of the filter are deleted before the filter row itself.
            IModifierQuery RESULT11 = Delete<rmfilteruseroverrides>.Where
                                      .Column(rmfilteruseroverrides.Columns.FILTERID)
                                      .Equals.ConstantValue(dbObject.filterid).EndQuery;

            dataAccess.DeleteWVConfigurationObjects<rmfilteruseroverrides>(RESULT11,dataAccess.DataSourceName);


            // The filter row is deleted only after every dependent table above has been cleared.
            IModifierQuery RESULT12 = Delete<rmfilter>.Where.Column(rmfilter.Columns.FILTERID)
                                      .Equals.ConstantValue(dbObject.filterid).EndQuery;

            dataAccess.DeleteWVConfigurationObjects<rmfilter>(RESULT12, dataAccess.DataSourceName);

            if (deepCascade)
            {
                // Workflow events are removed last, using object type code 6L and the filter id.
                dataAccess.DeleteWorkflowEventsForWV(6L, dbObject.filterid);
            }

        }
        #endregion

        /// <summary>
        /// Writes the filter row, then syncs each of the five child kinds through the generic
        /// helper. It returns a refresh request for the filter if any sync reported a change, and
        /// ExecuteCommandResults.None otherwise.
        /// </summary>
        private ExecuteCommandResults AddOrUpdateFilter(RepositoryCommandType command,
                                                        rmfilter dbObject,
                                                        SaveContext context,
                                                        RepositoryCommandData commandData)
        {
            var associatedItems = ExecuteCommandResults.None;

            var saveContext = context.GetDataAccess<WVRepositoryDataAccess>();

            // Any other command value writes no filter row, but the child sync below still runs.
            if (command == RepositoryCommandType.AddItem)
            {
                saveContext.CreateWVConfigurationObject(dbObject);
            }
            else if (command == RepositoryCommandType.UpdateItem)
            {
                saveContext.UpdateWVConfigurationObject(dbObject);
            }
            // Now, sync up all the entries
            Boolean changed = false;
            // Children are sorted by sequenceid before syncing, so the index passed to the factory
            // is the position in sequence order; for example, sequence ids 30, 10 and 20 get
            // indexes 2, 0 and 1.
            rmfilterentryattribute[] filterAttributes = commandData.GetDataObjects<rmfilterentryattribute>().OrderBy(x => x.sequenceid).ToArray();
            changed = AddOrUpdateFilterAttributes(command, context, dbObject.filterid,
                                                filterAttributes, commandData);

            rmfilterconstraint[] filterModifiers = commandData.GetDataObjects<rmfilterconstraint>().OrderBy(x => x.sequenceid).ToArray();
            // The result is combined as an OR: once any kind reports a change, later kinds cannot
            // reset it.
            if (AddOrUpdateFilterAttributes(command, context, dbObject.filterid, filterModifiers,
                                                commandData))
                changed = true;
            rmfiltersort[] filterExpressions = commandData.GetDataObjects<rmfiltersort>().OrderBy(x => x.sequenceid).ToArray();
            if (AddOrUpdateFilterAttributes(command, context, dbObject.filterid, filterExpressions,
                                                commandData))
                changed = true;
            rmfilterviewattribute[] filterViewAttributes = commandData.GetDataObjects<rmfilterviewattribute>().OrderBy(x => x.sequenceid).ToArray();
            if (AddOrUpdateFilterAttributes(command, context, dbObject.filterid, filterViewAttributes,
                                                commandData))
                changed = true;
            rmdoctypeassociation[] filterDocTypes = commandData.GetDataObjects<rmdoctypeassociation>().OrderBy(x => x.sequenceid).ToArray();
            if (AddOrUpdateFilterAttributes(command, context, dbObject.filterid, filterDocTypes,
                                                commandData))
                changed = true;
            // The client is told to refresh only when a child row was created or had its data
            // address updated.
            if (changed)
            {
                associatedItems = new ExecuteCommandResults();
                associatedItems.RefreshClientItem(RepositoryItemType.Filter, dbObject.filterid);
            }

            return associatedItems;
        }

        /// <summary>
        /// Syncs one child table for one filter. It writes created and updated rows, then deletes
        /// stored rows that were not kept: selectively when some rows were kept, or all of them
        /// when an update sends an empty list. It returns true if a row was created or had its data
        /// address updated.
        /// </summary>
        private Boolean AddOrUpdateFilterAttributes<T>(RepositoryCommandType command, SaveContext context, long filterID,
                                                        T[] attributeList,
                                                        RepositoryCommandData
                                                        commandData) where T : DataObject, new()
        {
            // Collects the IDs of the rows written in this call; it is passed to the delete query
            // below as the ID list.
            List<long> validAttributeIDs = new List<long>();

            var saveContext = context.GetDataAccess<WVRepositoryDataAccess>();
            bool changed = false;
            DatabaseColumn idColumn = null;
            DatabaseColumn filterIDColumn = null;

            //Special case associations id's will not match up, need to use object id column
            if (attributeList is rmdoctypeassociation[])
            {
                // Document type associations point at their filter through RMOBJECTKEY, not a
                // filterid column.
                filterIDColumn = rmdoctypeassociation.Columns.RMOBJECTKEY;
            }
            else
            {
                // Every other child table is assumed to have a column literally named "filterid",
                // resolved against T's table definition.
                filterIDColumn = DatabaseColumn.Create("filterid", TableDefinitionManager.GetTableDefinition<T>());
            } 
            for (int i = 0; i < attributeList.Length; i++)
            {
                // The factory returns null for any type it does not recognize; such entries are
                // skipped.
                var faObj = FilterAttributeFactory(attributeList[i], command, context, i, commandData);

                // Only objects the wrapper reports as changed and that carry a database object are
                // written, and only they contribute their ID to validAttributeIDs.
                if (faObj != null && faObj.IsChanged)
                {
                    // idColumn ends up holding the last written wrapper's primary key. It is set
                    // whenever validAttributeIDs is non-empty, which is the only case in which the
                    // delete query below uses it.
                    idColumn = faObj.PrimaryKey;
                    if (faObj.FilterAttributeDbObject != null)
                    {
                        // A row is created for an add, or during an update when the wrapper flags
                        // it as newly added; every other update writes over the existing row.
                        if (command == RepositoryCommandType.AddItem || (command == RepositoryCommandType.UpdateItem && faObj.NewItemAdded))
                        {
                            saveContext.CreateWVConfigurationObject(faObj.FilterAttributeDbObject);
                            changed = true;
                        }
                        else if (command == RepositoryCommandType.UpdateItem && !faObj.NewItemAdded)
                        {
                            // A plain update does not set changed; only creates and data address
                            // updates trigger the client refresh.
                            saveContext.UpdateWVConfigurationObject(faObj.FilterAttributeDbObject);
                        }
                        validAttributeIDs.Add(faObj.ID);

                        if (faObj.DataAddressUpdated)
                        {
                            changed = true;
                        }
                    }
                }
            }

            // Now, delete items from the database that need to be deleted
            if (command == RepositoryCommandType.UpdateItem && validAttributeIDs.Count > 0)
            {
                // For an update that kept at least one row, stored rows under this filter are
                // fetched against the kept IDs in idColumn; for document types the lookup is also
                // limited to association type 2L.
                List<T> toBeDeletedObjects;
                if (attributeList is rmdoctypeassociation[])
                {
                    var filters = new List<Tuple<DatabaseColumn, object>>();
                    filters.Add(new Tuple<DatabaseColumn, object>(filterIDColumn, filterID));
                    filters.Add(new Tuple<DatabaseColumn, object>(rmdoctypeassociation.Columns.ASSOCIATIONTYPE, 2L));

                    toBeDeletedObjects = saveContext.GetToBeDeletedObjects<T>(filters,
                        new Tuple<DatabaseColumn, List<long>>(idColumn, validAttributeIDs));
                }
                else
                {
                    toBeDeletedObjects = saveContext.GetToBeDeletedObjects<T>(new Tuple<DatabaseColumn, object>(filterIDColumn, filterID),
                        new Tuple<DatabaseColumn, List<long>>(idColumn, validAttributeIDs));
                }
                if (toBeDeletedObjects != null && toBeDeletedObjects.Count() > 0)
                {

                    // Stored view attributes have their dependent entries removed through
                    // DeleteViewitemedfltcolentries before the attribute rows themselves are
                    // deleted.
                    if (toBeDeletedObjects is List<rmfilterviewattribute>)
                    {
                        saveContext.DeleteViewitemedfltcolentries(toBeDeletedObjects as List<rmfilterviewattribute>, filterID);
                    }

                    // The rows found above are deleted by their primary key values in a single
                    // call.
                    saveContext.DeleteWVConfigurationObjectByIDList<T>(idColumn, saveContext.GetToBeDeletedIds<T>(toBeDeletedObjects));
                }
            }


            // Next level, its possible that LAST item in the list was removed in that case the toBeDeletedObjects does get caught by above query
            // the below condition will take care of removal of last row for each filter attribute
            else if (command == RepositoryCommandType.UpdateItem && attributeList.Length == 0)
            {
                // This branch runs only when an update sends an empty list, and it deletes every
                // stored row of this kind for the filter; for example, an update with no
                // constraints removes all of the filter's stored constraints. When the list is
                // non-empty but nothing was written, neither delete branch runs.
                IEnumerable<T> toBeDeleted;
                if (attributeList is rmdoctypeassociation[])
                {
                    // Document type associations are selected by RMOBJECTKEY and association type
                    // 2L, the same pair used in the cascade delete.
                    DynamicQuery dq = new DynamicQuery();

                    Select s = Select.From<rmdoctypeassociation>().End;
                    dq.Add(s);

                    dq.Add(Where.Column(filterIDColumn).Equals.ConstantValue(filterID).End);
                    dq.Add(Where.Column(rmdoctypeassociation.Columns.ASSOCIATIONTYPE).Equals.ConstantValue(2L).End);

                    toBeDeleted = saveContext.GetWVConfigurationObjectByIDList<T>(dq, saveContext.DataSourceName);
                }
                else
                {
                    if (attributeList is rmfilterviewattribute[])
                    {
                        // As in the selective path, dependent entries for the filter's view
                        // attributes are cleared before the rows.
                        saveContext.DeleteViewitemedfltcolentries(filterID);
                    }

                    toBeDeleted = saveContext.GetWVConfigurationObjectByIDList<T>(filterIDColumn, filterID);
                }
                // Rows in this branch are deleted one at a time rather than by ID list.
                foreach (T faObj in toBeDeleted)
                {
                    saveContext.DeleteWVConfigurationObject(faObj);
                }
            }

            // The return value only reports creates and data address updates, not deletions.
            return changed;
        }

        /// <summary>
        /// Picks the wrapper class from the runtime type of the row. Entry attributes, constraints,
        /// sorts, view attributes and document type associations each get their own wrapper; any
        /// other type yields null.
        /// </summary>
        private static FilterAttribute FilterAttributeFactory<T>(T filterAttribute, RepositoryCommandType command, SaveContext context, int index, RepositoryCommandData commandData) where T :
          DataObject, new()
        {
            FilterAttribute faObj = null;
            if (filterAttribute is rmfilterentryattribute)
            {
                faObj = new FilterEntryAttribute(filterAttribute, context, command, index, commandData);
            }
            else if (filterAttribute is rmfilterconstraint)
            {
                faObj = new FilterConstraintAttribute(filterAttribute, context, command, index, commandData);

            }
            else if (filterAttribute is rmfiltersort)
            {
                faObj = new FilterSortAttribute(filterAttribute, context, command, index, commandData);
            }
            else if (filterAttribute is rmfilterviewattribute)
            {
                faObj = new FilterViewAttribute(filterAttribute, context, command, index, commandData);
            }
            else if (filterAttribute is rmdoctypeassociation)
            {
                faObj = new FilterDocumentTypesAttribute(filterAttribute, context, command, index, commandData);
            }
            return faObj;
        }
        #endregion Save

        #region Execute

        /// <summary>
        /// Runs the write phase. It remaps the filter IDs, then dispatches on the command: add and
        /// update write rows, delete runs the full cascade, and enable and remove act on unity
        /// script events. Any other command returns ExecuteCommandResults.None.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
                                                                  RepositoryCommandType command,
                                                                  SaveContext context,
                                                                  ServerRepositoryCommandData commandData,
                                                                  CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults associatedItems = ExecuteCommandResults.None;

            context.GetDataAccess<WVRepositoryDataAccess>();

            // Unlike the alter phase, this remaps only the filter, class and catalog folder IDs.
            rmfilter rmFilter = commandData.GetDataObject<rmfilter>();
            if (rmFilter != null)
            {
                rmFilter.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, rmFilter.filterid);
                rmFilter.classid = context.AllocateIDIfRequired(RepositoryItemType.Class, 0, rmFilter.classid);
                rmFilter.hscatalognum = context.AllocateIDIfRequired(RepositoryItemType.MACFolder, 0, rmFilter.hscatalognum);
            }
            else
            {
                // Without an rmfilter object only the ID is known, taken from the "ID" property
                // with a default of 0. That ID is all the delete cascade needs.
                rmFilter = new rmfilter();
                rmFilter.filterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, commandData.GetProperty("ID", 0L));
            }

            switch (command)
            {
                case RepositoryCommandType.AddItem:
                case RepositoryCommandType.UpdateItem:
                    // Add and update share one path; AddOrUpdateFilter chooses between create and
                    // update from the command.
                    associatedItems = AddOrUpdateFilter(command, rmFilter, context, commandData);
                    break;

                case RepositoryCommandType.DeleteItem:
                    // Goes through the context overload, so deepCascade is true and filter bar
                    // items and workflow events are removed as well.
                    DeleteFilter(context, rmFilter);
                    break;

                case RepositoryCommandType.EnableCommand:
                    // Enables or disables the unity script events under the filter object type,
                    // using the command data; no filter rows are touched.
                    SetUnityScriptEventActiveStatus(ObjectType.Filter, context, commandData);
                    break;
                case RepositoryCommandType.RemoveCommand:
                    // Removes unity script events under the filter object type; the filter itself
                    // is unchanged.
                    DeleteUnityScriptEvent(ObjectType.Filter, context, commandData);
                    break;
            }

            // Holds the refresh request only when AddOrUpdateFilter reported a change; every other
            // command returns ExecuteCommandResults.None.
            return associatedItems;
        }

        #endregion Execute
    }
}
