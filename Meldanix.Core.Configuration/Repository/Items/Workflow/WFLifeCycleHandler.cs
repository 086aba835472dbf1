/*
 * Exposes workflow life cycles as repository items. Serialize reads each life cycle together with
 * its org chart and calendar choice per institution, its shapes, its graphical styles, its
 * timestamps and a per-session CanConfigure flag. SerializeRelationships builds queue, user group,
 * content type, window title and event relations for a requested key. A save passes through
 * Validate (unique name on Add/Update), ValidateLicensesAndPrivileges and PreExecute (licensed
 * life cycle cap) before ExecuteCommand, which resolves IDs through the save context, sends each
 * command to a private helper and logs the change. The life cycle service resolved at construction
 * is used by Add, which locks the new life cycle, and by Delete, which unlocks it.
 */
using Meldanix.Common.Core.ChangeControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Configuration.Repository.Items.Workflow;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Types;

using WFLifeCycleOrgChartAndCalendarData = Meldanix.Common.Core.Configuration.Repository.WFLifeCycleOrgChartAndCalendarData;
using WorkflowServerUtils = Meldanix.Core.WorkflowServerUtils;

using RepositoryType = Meldanix.Common.Core.Workflow.RepositoryType;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// Registers the handler for the LifeCycle item type, backed by the lifecycle data object, with
    /// "lcnum" and "lifecyclename" as its column arguments. The thirteen RepositoryCommand
    /// attributes match the thirteen cases handled by the switch in ExecuteCommand, so a command
    /// added here also needs a case there.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.LifeCycle, typeof(FenteLor.lifecycle), "lcnum", "lifecyclename")]
    [RepositoryCommand(RepositoryCommandType.Add)]
    [RepositoryCommand(RepositoryCommandType.Update)]
    [RepositoryCommand(RepositoryCommandType.UpdateLifecycleQueueSequence)]
    [RepositoryCommand(RepositoryCommandType.SetContentTypeCreator)]
    [RepositoryCommand(RepositoryCommandType.AddConfigUserGroupToLifecycle)]
    [RepositoryCommand(RepositoryCommandType.AddUserGroupToLifecycle)]
    [RepositoryCommand(RepositoryCommandType.Delete)]
    [RepositoryCommand(RepositoryCommandType.AddGraphicalStyle)]
    [RepositoryCommand(RepositoryCommandType.AddLifeCycleShape)]
    [RepositoryCommand(RepositoryCommandType.DeleteLifeCycleShape)]
    [RepositoryCommand(RepositoryCommandType.RemoveConfigUserGroupFromLifecycle)]
    [RepositoryCommand(RepositoryCommandType.RemoveUserGroupFromLifecycle)]
    [RepositoryCommand(RepositoryCommandType.UpdateLifeCycleShape)]

    // LifeCycles
    internal class WFLifeCycleHandler : WFRepositoryItemBase
    {
        /// <summary>
        /// Resolved once in the constructor and shared by AddOrUpdateLifeCycle, which locks a newly
        /// inserted life cycle, and DeleteLifeCycle, which unlocks a deleted one.
        /// </summary>
        private readonly Meldanix.Workflow.Services.ILifeCycleService? _lifeCycleService;

        public WFLifeCycleHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
            _lifeCycleService = ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.ILifeCycleService>();
        }

        /// <summary>
        /// Builds one repository item per life cycle row that matches the context filter. Every
        /// lookup (org chart and calendar links, org charts, calendars, institutions, shapes,
        /// styles, timestamps) is loaded once before the loop, so each life cycle is only a set of
        /// dictionary lookups instead of extra queries.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var currentItems = new RepositoryItemDataList(ItemType);

            SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
            var wfPermissions = ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IPermissionService>();
            // Computed once per call. When it is true, the per-life-cycle permission check below
            // is skipped through short-circuiting.
            var canConfigureAllLifeCycles = wfPermissions.CanConfigureAllLifeCycles(session);

            // Maps each life cycle number to the org chart numbers linked to it. This dictionary
            // and the calendar one below only supply candidate IDs; GetOrgChartAndCalendarIDList
            // later picks the match for each institution.
            var lifeCycle2OrgChartDict = dataAccess.LoadRelationshipIDs<FenteLor.lcxorgchart>(
                FenteLor.lcxorgchart.Columns.LCNUM,
                FenteLor.lcxorgchart.Columns.ORGCHARTNUM);

            var lifeCycle2CalendarDict = dataAccess.LoadRelationshipIDs<FenteLor.lcxcalendar>(
                FenteLor.lcxcalendar.Columns.LCNUM,
                FenteLor.lcxcalendar.Columns.WCALNUM);

            var allOrgCharts = dataAccess.LoadAll2<FenteLor.orgchart>();
            var allCalendars = dataAccess.LoadAll2<FenteLor.businesscalendar>();

            IEnumerable<FenteLor.institutions> institutions;
            // Institutions are only loaded at institution level 2 or higher.
            // GetOrgChartAndCalendarIDList makes the same check, so at lower levels this empty
            // sequence is never enumerated.
            if ((long)systemProperties.InstitutionLevel >= 2)
            {
                institutions = dataAccess.LoadAll2<FenteLor.institutions>();
            }
            else
            {
                institutions = Enumerable.Empty<FenteLor.institutions>();
            }

            var lifeCycleShapeLookup = dataAccess.LoadRelatedDataObjects<FenteLor.lifecycleshape>(
                FenteLor.lifecycleshape.Columns.SCOPE);

            // Graphical styles are stored for several scope types, so the filter keeps only rows
            // scoped to life cycles before they are grouped by scope, which is the life cycle
            // number.
            var lifeCycleGraphicalStyleLookupFilter = new WhereClause();
            lifeCycleGraphicalStyleLookupFilter.Add(
                FenteLor.wfgfxstyle.Columns.SCOPETYPE,
                (long)RepositoryType.LifeCycle);
            var lifeCycleGraphicalStyleLookup = dataAccess.LoadRelatedDataObjects<FenteLor.wfgfxstyle>(
                FenteLor.wfgfxstyle.Columns.SCOPE,
                lifeCycleGraphicalStyleLookupFilter);

            // Timestamps are read once here and looked up per item by
            // AddItemCreatedAndLastModifiedTimestamps further down.
            RepositoryItemTimestampMap repositoryItemTimestampMap = this.GetTimestampMap(context, dataAccess);

            //Filter based on serialization context
            var whereClause = this.BuildInitialSerializeWhereClause(context);

            foreach (FenteLor.lifecycle dbItem in dataAccess.LoadAll2<FenteLor.lifecycle>(whereClause))
            {
                try
                {
                    ServerRepositoryItemData item = new ServerRepositoryItemData(dbItem.lcnum);
                    item.AddDataObject(dbItem);
                    // A user who may not configure every life cycle still gets true for a life
                    // cycle they are individually allowed to configure. The flag is stored on the
                    // item as the "CanConfigure" property.
                    bool canConfigureLifeCycle = canConfigureAllLifeCycles || wfPermissions.CanConfigureLifeCycle(session, dbItem.lcnum);

                    item.SetProperty("CanConfigure", canConfigureLifeCycle);

                    // A life cycle with no link rows gets null here, which turns into an empty
                    // sequence when it is passed on, so the helper still produces entries whose
                    // IDs are 0.
                    if (!lifeCycle2OrgChartDict.TryGetValue(dbItem.lcnum, out var orgChartIds))
                    {
                        orgChartIds = null;
                    }
                    if (!lifeCycle2CalendarDict.TryGetValue(dbItem.lcnum, out var calendarIds))
                    {
                        calendarIds = null;
                    }

                    var orgChartAndCalendarIdList = this.GetOrgChartAndCalendarIDList(dbItem.lcnum,
                        systemProperties,
                        institutions,
                        orgChartIds ?? Enumerable.Empty<long>(),
                        calendarIds ?? Enumerable.Empty<long>(),
                        allOrgCharts,
                        allCalendars);
                    // The whole list is attached as one object. It has one entry per institution,
                    // or a single institution-0 entry below level 2.
                    item.AddObject(orgChartAndCalendarIdList);

                    // Shapes and styles are optional. A life cycle missing from a lookup simply
                    // gets no data objects of that kind.
                    if (lifeCycleShapeLookup.TryGetValue(dbItem.lcnum, out var shapes))
                    {
                        item.AddDataObjects(shapes);
                    }

                    if (lifeCycleGraphicalStyleLookup.TryGetValue(dbItem.lcnum, out var styles))
                    {
                        item.AddDataObjects(styles);
                    }

                    this.AddItemCreatedAndLastModifiedTimestamps(repositoryItemTimestampMap, dbItem.lcnum, item);

                    currentItems.AddItem(item);
                }
                catch (Exception err)
                {
                    // The failing life cycle number is logged before the exception is rethrown.
                    // One bad row therefore aborts the whole serialization and no partial list is
                    // returned.
                    ConfigurationLog.Write(
                        "An error occured while serializing " + this.ItemType + " with ID: " + dbItem.lcnum);
                    ConfigurationLog.Write(err);
                    throw;
                }
            }

            return currentItems;
        }

        /// <summary>
        /// Handles one relationship key per call and falls back to the base class for keys not
        /// matched here. Several branches load whole link tables and group them by life cycle
        /// number.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context,
            RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.Queues)
            {
                // Queue links are read in SEQNUM order, so the relation lists queues in the order
                // written by UpdateLifeCycleQueueSequence.
                var lcxStateOrderClause = new OrderClause();
                lcxStateOrderClause.Add(FenteLor.lcxstate.Columns.SEQNUM);
                return this.CreateRelationshipList<FenteLor.lcxstate>(
                    relationshipKey,
                    dataAccess,
                    FenteLor.lcxstate.Columns.LCNUM,
                    FenteLor.lcxstate.Columns.STATENUM,
                    order: lcxStateOrderClause);
            }

            if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.UserGroup_ConfigRights ||
                relationshipKey == RelationshipKeys.Workflow.LifeCycle.UserGroup_UserGroupAccess)
            {
                // The config-rights and user-group-access relations both come from the same
                // userglc rows and differ only in the filter applied to the configrights column.
                Dictionary<long, List<FenteLor.userglc>> userGroupLifeCycleLinks =
                    dataAccess.LoadRelatedDataObjects<FenteLor.userglc>(FenteLor.userglc.Columns.LCNUM);

                if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.UserGroup_ConfigRights)
                {
                    return this.CreateRelationshipList(
                        relationshipKey,
                        userGroupLifeCycleLinks,
                        fnGetRelatedId: o => o.usergroupnum,
                        fnFilter: o => o.configrights.IsFlagSet(UserGLCConfigRightsFlags.Configure));
                }

                if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.UserGroup_UserGroupAccess)
                {
                    return this.CreateRelationshipList(
                        relationshipKey,
                        userGroupLifeCycleLinks,
                        fnGetRelatedId: o => o.usergroupnum,
                        fnFilter: o => o.configrights == (long)UserGLCConfigRightsFlags.None || o.configrights.IsFlagSet(UserGLCConfigRightsFlags.UserGroupAccess));
                }
            }

            if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.AssignedTo)
            {
                var currentRelationships =
                    new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);

                // Both link tables are grouped by life cycle number up front. The flag check
                // inside the loop decides which of the two supplies each life cycle's content
                // types.
                var itemTypeLifeCycleLinks =
                    dataAccess.LoadRelatedDataObjects<FenteLor.itemtypelc>(FenteLor.itemtypelc.Columns.LCNUM);
                var workItemTypeLifeCycleLinks =
                    dataAccess.LoadRelatedDataObjects<FenteLor.workitemtypelc>(FenteLor.workitemtypelc.Columns.LCNUM);

                var whereClause = this.BuildInitialSerializeWhereClause(context);
                foreach (FenteLor.lifecycle dbLifeCycle in dataAccess.LoadAll2<FenteLor.lifecycle>(whereClause))
                {
                    var lcItem = new Meldanix.Configuration.Repository.RepositoryRelationshipItemData(dbLifeCycle.lcnum);

                    // A life cycle that supports several content types takes its links from
                    // workitemtypelc, and every element gets the repository type of that life
                    // cycle's own wfcontenttype and the link's stored flags.
                    if (dbLifeCycle.flags.IsFlagSet(Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.SupportsMultipleContentTypesPerLC))
                    {
                        var workItemType = (Meldanix.Workflow.WorkItemType)dbLifeCycle.wfcontenttype;
                        lcItem.AddRelationships(
                            workItemTypeLifeCycleLinks,
                            (element, val) =>
                            {
                                element["ID"] = val.itemtypenum;
                                element["TYPE"] = (long)WorkItemContentTypeExtensions.GetRepositoryItemType(workItemType);
                                element["FLAG"] = val.flags;
                            });
                    }
                    else
                    {
                        // Any other life cycle reads itemtypelc links, which carry no flags, so
                        // the type is always Document's repository type and FLAG is written as 0.
                        const Meldanix.Workflow.WorkItemType workItemType = Meldanix.Workflow.WorkItemType.Document;
                        lcItem.AddRelationships(
                            itemTypeLifeCycleLinks,
                            (element, val) =>
                            {
                                element["ID"] = val.itemtypenum;
                                element["TYPE"] = (long)WorkItemContentTypeExtensions.GetRepositoryItemType(workItemType);
                                element["FLAG"] = 0;
                            });
                    }

                    currentRelationships.AddItem(lcItem);
                }

                return currentRelationships;
            }

            if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.WindowTitle_LifeCycle ||
                relationshipKey == RelationshipKeys.Workflow.LifeCycle.WindowTitle_Inbox ||
                relationshipKey == RelationshipKeys.Workflow.LifeCycle.WindowTitle_Related ||
                relationshipKey == RelationshipKeys.Workflow.LifeCycle.WindowTitle_UIWnd)
            {
                var currentRelationships = new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);

                // Rows are grouped by life cycle, and the same pass serves all four window-title
                // keys. A life cycle with title rows but none for the requested window still adds
                // an item, with no relationships. A life cycle with no title rows adds no item at
                // all.
                foreach (KeyValuePair<long,List<FenteLor.lifecyclextitle>> kvp in dataAccess.LoadRelatedDataObjects<FenteLor.lifecyclextitle>(
                    FenteLor.lifecyclextitle.Columns.LCNUM))
                {
                    var lcItem = new Meldanix.Configuration.Repository.RepositoryRelationshipItemData(kvp.Key);
                    foreach (FenteLor.lifecyclextitle xref in kvp.Value)
                    {
                        // Each row names the window it applies to. A title is only added when that
                        // window matches the requested key. Window values outside these four cases
                        // are skipped.
                        Meldanix.Workflow.WFWindowTitleEnum windowNum = (Meldanix.Workflow.WFWindowTitleEnum)xref.windownum;

                        switch (windowNum)
                        {
                            case Meldanix.Workflow.WFWindowTitleEnum.LifeCycle:
                                if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.WindowTitle_LifeCycle)
                                {
                                    lcItem.AddRelationship(xref.titlenum);
                                }
                                break;
                            case Meldanix.Workflow.WFWindowTitleEnum.Inbox:
                                if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.WindowTitle_Inbox)
                                {
                                    lcItem.AddRelationship(xref.titlenum);
                                }
                                break;
                            case Meldanix.Workflow.WFWindowTitleEnum.Related:
                                if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.WindowTitle_Related)
                                {
                                    lcItem.AddRelationship(xref.titlenum);
                                }
                                break;
                            // The Workview window maps to the WindowTitle_UIWnd key, not to a key
                            // with a matching name.
                            case Meldanix.Workflow.WFWindowTitleEnum.Workview:
                                if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.WindowTitle_UIWnd)
                                {
                                    lcItem.AddRelationship(xref.titlenum);
                                }
                                break;
                        }
                    }

                    currentRelationships.AddItem(lcItem);
                }

                return currentRelationships;
            }

            if (relationshipKey == RelationshipKeys.Workflow.LifeCycle.WFEvent)
            {
                // Events are stored for several scope types, so only rows scoped to life cycles
                // are kept. Their SCOPE column holds the life cycle number, which is used as the
                // owner ID.
                var whereClause = new WhereClause();
                whereClause.Add(
                    FenteLor.wfevent.Columns.SCOPETYPE,
                    (int)RepositoryType.LifeCycle);
                return this.CreateRelationshipList<FenteLor.wfevent>(
                    relationshipKey,
                    dataAccess,
                    FenteLor.wfevent.Columns.SCOPE,
                    FenteLor.wfevent.Columns.WFEVENTNUM,
                    whereClause);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        /// <summary>
        /// Collects the values of every configuration property whose name is like "LCEventTypeID_".
        /// Each value goes through Convert.ToInt64, so a value that cannot be converted throws
        /// instead of being skipped.
        /// </summary>
        private List<long> GetEventTypeIDList(Meldanix.Common.Core.Workflow.ConfigurationProperties configProperties)
        {
            List<long> eventTypeIDs = new List<long>();

            foreach (object value in configProperties.GetAllPropertiesNamedLike("LCEventTypeID_").Values)
            {
                long eventTypeID = Convert.ToInt64(value);
                eventTypeIDs.Add(eventTypeID);
            }

            return eventTypeIDs;
        }

        /// <summary>
        /// Returns the org chart and calendar chosen for each institution. At institution level 2
        /// or higher there is one entry per institution. Otherwise there is a single entry for
        /// institution 0. A missing match gives ID 0.
        /// </summary>
        private List<WFLifeCycleOrgChartAndCalendarData> GetOrgChartAndCalendarIDList(long lifeCycleID,
            SystemProperties systemProperties,
            IEnumerable<FenteLor.institutions> institutionList,
            IEnumerable<long> orgChartIdList,
            IEnumerable<long> calendarIdList,
            IEnumerable<FenteLor.orgchart> allOrgChartList,
            IEnumerable<FenteLor.businesscalendar> allCalendarList)
        {
            var orgChartAndCalendarIDList = new List<WFLifeCycleOrgChartAndCalendarData>();
            if ((long)systemProperties.InstitutionLevel >= 2)
            {
                foreach (FenteLor.institutions dbInst in institutionList)
                {
                    // Finds the first org chart that belongs to this institution and is linked to
                    // the life cycle. For example, with institutions 1 and 2, a link to org chart
                    // 10 of institution 1 and no calendar links, the result is {1, 10, 0} and {2,
                    // 0, 0}.
                    var chart = allOrgChartList.Where(o => o.institution == dbInst.institution)
                        .Where(o => orgChartIdList.Contains(o.orgchartnum))
                        .FirstOrDefault();

                    var calendar = allCalendarList.Where(o => o.institution == dbInst.institution)
                        .Where(o => calendarIdList.Contains(o.wcalnum))
                        .FirstOrDefault();

                    orgChartAndCalendarIDList.Add(
                        new WFLifeCycleOrgChartAndCalendarData
                        {
                            InstitutionID = dbInst.institution,
                            OrgChartID = chart?.orgchartnum ?? 0,
                            CalendarID = calendar?.wcalnum ?? 0
                        });
                }
            }
            else
            {
                // Below level 2, only org charts and calendars stored with institution 0 are
                // considered. Links to charts of any other institution are ignored.
                var chart = allOrgChartList.Where(o => o.institution == 0)
                    .Where(o => orgChartIdList.Contains(o.orgchartnum))
                    .FirstOrDefault();

                var calendar = allCalendarList.Where(o => o.institution == 0)
                    .Where(o => calendarIdList.Contains(o.wcalnum))
                    .FirstOrDefault();

                orgChartAndCalendarIDList.Add(
                    new WFLifeCycleOrgChartAndCalendarData
                    {
                        InstitutionID = 0,
                        OrgChartID = chart?.orgchartnum ?? 0,
                        CalendarID = calendar?.wcalnum ?? 0
                    });
            }

            return orgChartAndCalendarIDList;
        }

        /// <summary>
        /// Only Add and Update are checked, for a clash on the unique name column. A null return
        /// means no error, which is the result for every other command.
        /// </summary>
        public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            //make sure that new or updated lifecycle does not violate uniqueness on DB column
            if (command == RepositoryCommandType.Add || command == RepositoryCommandType.Update)
            {
                if (this.IsUniqueNameViolation<FenteLor.lifecycle>(context, commandData, out var error))
                {
                    return error;
                }
            }

            return null;
        }

        /// <summary>
        /// Permission is the general workflow configuration right and does not depend on the
        /// command or the life cycle. With throwException false, a denied caller gets false instead
        /// of an exception.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            bool hasPermission = ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IPermissionService>().CanConfigureWorkflow(session);

            if (!hasPermission && throwException)
            {
                throw new NotEnoughPermissionException();
            }

            return hasPermission;
        }

        public override void PreExecute(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            if (command == RepositoryCommandType.Add)
            {
                // A maximum of -1 turns the check off. Otherwise the current count must be below
                // the maximum: with a limit of 5, adding works at 4 existing life cycles and
                // throws at 5.
                long maxCount = WorkflowServerUtils.GetMaximumAllowedLifecycles(context.Session.DataSourceName);
                if (maxCount != -1)
                {
                    long current = context.GetDataAccess<WFRepositoryDataAccess>().GetLifeCycleCount();
                    if (current >= maxCount)
                    {
                        throw new MaxLifeCyclesForLicensesReachedException();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the IDs of a life cycle data object if the command carries one, runs the helper
        /// for the command, and then logs a Created or Modified change. Delete is not logged here
        /// because DeleteLifeCycle records its own change.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation,
            IProgress<RepositoryProgressInfo> progress)
        {
            var result = new ExecuteCommandResults();
            var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            //Get the repository object
            FenteLor.lifecycle lifeCycleData = commandData.GetDataObject<FenteLor.lifecycle>();

            // The IDs are resolved for any command that carries a life cycle data object, so the
            // helpers and the logging below see the values returned by AllocateIDIfRequired.
            if (lifeCycleData != null)
            {
                // Allocate new or verify IDs for all new nested objects
                var contentTypeIsFolder = lifeCycleData.flags.IsFlagSet(Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.SupportsMultipleContentTypesPerLC);
                // The initial state is resolved as a Queue ID. The folder type number is resolved
                // as a FolderType when the life cycle supports several content types and as a
                // DocumentType otherwise.
                lifeCycleData.lcnum = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, lifeCycleData.lcnum);
                lifeCycleData.initialstatenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, lifeCycleData.initialstatenum);
                lifeCycleData.foldertypenum = context.AllocateIDIfRequired(
                    contentTypeIsFolder ? RepositoryItemType.FolderType : RepositoryItemType.DocumentType, 0, lifeCycleData.foldertypenum);
            }

            switch (command)
            {
                case RepositoryCommandType.Add:
                case RepositoryCommandType.Update:
                    // Add and Update need the data object. The other commands read their IDs from
                    // command properties instead.
                    if (lifeCycleData == null)
                    {
                        throw new Exception("dbObject cannot be null when executing Add- or UpdateLifeCycle command");
                    }

                    // Update the item
                    result.Merge(this.AddOrUpdateLifeCycle(lifeCycleData, command, context, commandData));
                    break;
                case RepositoryCommandType.AddConfigUserGroupToLifecycle:
                    this.AddConfigUserGroupToLifeCycle(dataAccess, context, commandData);
                    break;
                case RepositoryCommandType.AddUserGroupToLifecycle:
                    this.AddUserGroupToLifeCycle(dataAccess, context, commandData);
                    break;
                case RepositoryCommandType.Delete:
                    this.DeleteLifeCycle(dataAccess, context, commandData);
                    break;
                case RepositoryCommandType.DeleteLifeCycleShape:
                    this.DeleteShapeFromLifeCycle(dataAccess, context, commandData);
                    break;
                case RepositoryCommandType.RemoveConfigUserGroupFromLifecycle:
                    this.RemoveConfigUserGroupFromLifeCycle(dataAccess, context, commandData);
                    break;
                case RepositoryCommandType.RemoveUserGroupFromLifecycle:
                    this.RemoveUserGroupFromLifeCycle(dataAccess, context, commandData);
                    break;
                case RepositoryCommandType.UpdateLifecycleQueueSequence:
                    this.UpdateLifeCycleQueueSequence(dataAccess, context, commandData);
                    break;
                case RepositoryCommandType.SetContentTypeCreator:
                    this.SetContentTypeCreatorIDListForLifeCycle(dataAccess, context, commandData);
                    break;
                case RepositoryCommandType.AddLifeCycleShape:
                case RepositoryCommandType.UpdateLifeCycleShape:
                    this.AddOrUpdateLifeCycleShape(command, context, commandData);
                    break;
                case RepositoryCommandType.AddGraphicalStyle:
                    this.AddOrUpdateGraphicalStyle(dataAccess, context, commandData);
                    break;
            }

            // lifeCycleData is non-null here, because an Add without it already threw inside the
            // switch.
            if (command == RepositoryCommandType.Add)
            {
                LogRepositoryItemChange(context, lifeCycleData.lcnum, result, RepositoryItemChangeType.Created);
            }
            else if (command != RepositoryCommandType.Delete)
            {
                // For commands without a life cycle data object, the life cycle ID comes from the
                // "LifeCycleID" property, resolved in the same way as the helpers do. A command
                // matching no switch case still reaches this line and logs a Modified change.
                var lifeCycleID = lifeCycleData?.lcnum ?? context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, commandData.GetProperty("LifeCycleID", 0L));
                LogRepositoryItemChange(context, lifeCycleID, result, RepositoryItemChangeType.Modified);
            }
            return result;
        }

        /// <summary>
        /// Writes the life cycle row and its org chart and calendar links. On Update, the links are
        /// deleted first and then rebuilt from the command's list, so that list is a full
        /// replacement: an Update without a list ends with no org chart or calendar links.
        /// </summary>
        private ExecuteCommandResults AddOrUpdateLifeCycle(FenteLor.lifecycle dbObject, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData)
        {
            var result = new ExecuteCommandResults();

            if (command == RepositoryCommandType.Add)
            {
                this.Log(context.Session, "Adding life cycle [" + dbObject.lcnum + "] " + dbObject.lifecyclename + "...");
            }
            else
            {
                this.Log(context.Session, "Updating life cycle [" + dbObject.lcnum + "] " + dbObject.lifecyclename + "...");
            }

            var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
            // Called with the result object and the life cycle number, before any row is written.
            UpdateLifeCycleConfigVersion(result, dbObject.lcnum);

            // If Update, cleanup cascade links
            if (command == RepositoryCommandType.Update)
            {
                // delete OrgChart links
                dataAccess.DeleteLifeCycleOrgChartLinks(dbObject.lcnum);

                // delete Calendar links
                dataAccess.DeleteLifeCycleCalendarLinks(dbObject.lcnum);

                // remove all ownership for the LifeCycle
                if (
                    !dbObject.flags.IsFlagSet(Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.InboxRoutingIsFolder) &&
                    dataAccess.LifeCycleSuppportsOwnership(dbObject.lcnum))
                {
                    dataAccess.RemoveAllOwnershipInLifeCycle(dbObject.lcnum);
                }
            }

            //add orgchart link
            List<WFLifeCycleOrgChartAndCalendarData> orgChartAndCalendarLinkList = commandData.GetObject<List<WFLifeCycleOrgChartAndCalendarData>>();
            if (orgChartAndCalendarLinkList != null)
            {
                // Each entry's IDs are resolved in place and then written as links. The
                // InstitutionID of the entry is not passed to either setter.
                foreach (WFLifeCycleOrgChartAndCalendarData calendarLink in orgChartAndCalendarLinkList)
                {
                    calendarLink.OrgChartID = context.AllocateIDIfRequired(
                        RepositoryItemType.OrganizationChart,
                        0,
                        calendarLink.OrgChartID);
                    calendarLink.CalendarID = context.AllocateIDIfRequired(
                        RepositoryItemType.BusinessCalendar,
                        0,
                        calendarLink.CalendarID);
                    dataAccess.SetLifeCycleOrgChart(dbObject.lcnum, calendarLink.OrgChartID);
                    dataAccess.SetLifeCycleCalendar(dbObject.lcnum, calendarLink.CalendarID);
                }
            }

            // Execute proper add or update command
            if (command == RepositoryCommandType.Add)
            {
                // Insert and Update run after the links are written, so within the transaction the
                // links are stored before the life cycle row.
                dataAccess.Insert(dbObject);
            }
            else
            {
                dataAccess.Update(dbObject);
            }

            if (command == RepositoryCommandType.Add)
            {
                // Lock the new LifeCycle to prevent checkout issues
                if (!_lifeCycleService!.TryLock(context.Session, dbObject.lcnum, out _))
                {
                    throw new Exception("Failed to lock new life cycle [" + dbObject.lcnum + "] " + dbObject.lifecyclename);
                }
            }

            return result;
        }

        /// <summary>
        /// Adds or updates the life cycle shape.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="context">The context for persistent store.</param>
        /// <param name="commandData">The command's data.</param>
        private void AddOrUpdateLifeCycleShape(RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            long lifeCycleID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycle,
                0,
                commandData.GetProperty("LifeCycleID", 0L));

            FenteLor.lifecycleshape lifeCycleShapeData = commandData.GetDataObject<FenteLor.lifecycleshape>();
            // The shape ID is resolved with the life cycle ID as its second argument, unlike the
            // other ID lookups in this file, which pass 0. The shape's scope is always the life
            // cycle from the command, whatever the data object held.
            lifeCycleShapeData.lcshapenum = context.AllocateIDIfRequired(RepositoryItemType.LifeCycleShape, lifeCycleID, lifeCycleShapeData.lcshapenum);
            lifeCycleShapeData.scope = lifeCycleID;

            if (command == RepositoryCommandType.AddLifeCycleShape)
            {
                dataAccess.Insert<FenteLor.lifecycleshape>(lifeCycleShapeData);
            }
            else
            {
                // Only an update takes the style number from the "GfxStyleID" property, defaulting
                // to 0. An add keeps the stylenum the data object already had.
                lifeCycleShapeData.stylenum = commandData.GetProperty("GfxStyleID", 0L);

                dataAccess.Update<FenteLor.lifecycleshape>(lifeCycleShapeData);
            }
        }

        /// <summary>
        /// Adds the config user group to life cycle.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="context">The context for persistent store.</param>
        /// <param name="commandData">The command's data.</param>
        private void AddConfigUserGroupToLifeCycle(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            long lifeCycleID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycle,
                0,
                commandData.GetProperty("LifeCycleID", 0L));
            long userGroupID = context.AllocateIDIfRequired(
                RepositoryItemType.UserGroup,
                0,
                commandData.GetProperty("UserGroupID", 0L));
            // Configuration groups and access groups share the same link call and differ only in
            // the rights flag passed, Configure here and UserGroupAccess in
            // AddUserGroupToLifeCycle.
            dataAccess.InsertLifeCycle2UserGroupLink(lifeCycleID, userGroupID, UserGLCConfigRightsFlags.Configure);
        }

        /// <summary>
        /// Removes the config user group from life cycle.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="context">The context for persistent store.</param>
        /// <param name="commandData">The command's data.</param>
        private void RemoveConfigUserGroupFromLifeCycle(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            long lifeCycleID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycle,
                0,
                commandData.GetProperty("LifeCycleID", 0L));
            long userGroupID = context.AllocateIDIfRequired(
                RepositoryItemType.UserGroup,
                0,
                commandData.GetProperty("UserGroupID", 0L));
            // The removal passes the Configure flag, matching the one used when the group was
            // added as a configuration group.
            dataAccess.RemoveLifeCycle2UserGroupLink(lifeCycleID, userGroupID, UserGLCConfigRightsFlags.Configure);
        }

        /// <summary>
        /// Adds the user group to life cycle.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="context">The context for persistent store.</param>
        /// <param name="commandData">The command's data.</param>
        private void AddUserGroupToLifeCycle(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            long lifeCycleID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycle,
                0,
                commandData.GetProperty("LifeCycleID", 0L));
            long userGroupID = context.AllocateIDIfRequired(
                RepositoryItemType.UserGroup,
                0,
                commandData.GetProperty("UserGroupID", 0L));
            dataAccess.InsertLifeCycle2UserGroupLink(lifeCycleID, userGroupID, UserGLCConfigRightsFlags.UserGroupAccess);
        }

        /// <summary>
        /// Removes the user group from life cycle.
        /// </summary>
        /// <param name="context">The context for persistent store.</param>
        /// <param name="commandData">The command's data.</param>
        private void RemoveUserGroupFromLifeCycle(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            long lifeCycleID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycle,
                0,
                commandData.GetProperty("LifeCycleID", 0L));
            long userGroupID = context.AllocateIDIfRequired(
                RepositoryItemType.UserGroup,
                0,
                commandData.GetProperty("UserGroupID", 0L));
            // The removal passes the UserGroupAccess flag, matching AddUserGroupToLifeCycle.
            dataAccess.RemoveLifeCycle2UserGroupLink(lifeCycleID, userGroupID, UserGLCConfigRightsFlags.UserGroupAccess);
        }

        /// <summary>
        /// Deletes through the workflow API inside the current transaction. Delete commands that
        /// fail because the life cycle or a queue is still in use are rethrown as MeldanixException
        /// with a localized message and a fixed code.
        /// </summary>
        private void DeleteLifeCycle(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            long lifeCycleID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycle,
                0,
                commandData.GetProperty("LifeCycleID", 0L));

            // The deletion is recorded before the workflow API runs. If the API throws, the
            // exception leaves this method after RecordChange has already been called.
            RecordChange(RepositoryItemChanged.FromCommand<FenteLor.lifecycle>(RepositoryItemType.LifeCycle, ChangeType.Deleted, lifeCycleID, context));
            try
            {
                // Runs inside the save's transaction, so it commits or rolls back together with
                // the rest of the save.
                Meldanix.Workflow.Cca.Api.ApiFactory.CreateApi(context.Session).Configuration.DeleteLifeCycle(context.TransactionScope.Transaction, lifeCycleID);
            }
            catch (Meldanix.Workflow.Cca.Api.LifeCycleInUseException)
            {
                throw new Meldanix.Types.MeldanixException(Strings.GetString("STR_RC_WF_CANNOT_DELETED_LC_IN_USE", lifeCycleID), "CANNOT_DELETE_LIFECYCLE_IN_USE", 0);
            }
            catch (Meldanix.Workflow.Cca.Api.QueueInUseException queueInUseException)
            {
                // A queue that is the final queue of child work items still in progress gets its
                // own message. Both queue cases use the same error code.
                if (queueInUseException.IsFinalQueueOfInProgressChildWorkItems)
                {
                    throw new Meldanix.Types.MeldanixException(Strings.GetString("STR_RC_WF_CANNOT_DELETE_FINAL_QUEUE", queueInUseException.QueueId), "CANNOT_DELETE_QUEUE_IN_USE", 0);
                }
                else
                {
                    throw new Meldanix.Types.MeldanixException(Strings.GetString("STR_RC_WF_CANNOT_DELETED_QUEUE_IN_USE", queueInUseException.QueueId), "CANNOT_DELETE_QUEUE_IN_USE", 0);
                }
            }

            // Clear lifecycle from lock table
            _lifeCycleService!.Unlock(context.Session, lifeCycleID);
        }

        private void DeleteShapeFromLifeCycle(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            long lifeCycleID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycle,
                0,
                commandData.GetProperty("LifeCycleID", 0L));

            long shapeID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycleShape,
                0,
                commandData.GetProperty("ShapeID", 0L));

            // Both IDs are resolved with 0 as the second argument. AddOrUpdateLifeCycleShape
            // resolves the shape ID with the life cycle ID in that position.
            dataAccess.DeleteLifeCycleShape(lifeCycleID, shapeID);
        }

        /// <summary>
        /// Updates the life cycle queue sequence.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="context">The context for persistent store.</param>
        /// <param name="commandData">The command's data.</param>
        private void UpdateLifeCycleQueueSequence(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            // The array position becomes the sequence number. For example, [40, 41, 42] gives
            // queue 40 sequence 0, queue 41 sequence 1 and queue 42 sequence 2, after each ID is
            // resolved. Queues not listed are left as they were.
            long[] sequence = commandData.GetInt64ArrayProperty("Sequence");
            for (int i = 0; i < sequence.Length; i++)
            {
                long stateID = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, sequence[i]);
                dataAccess.UpdateLifeCycleQueueSequence(stateID, i);
            }
        }

        /// <summary>
        /// Sets the content type creator id list for life cycle.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="context">The context for persistent store.</param>
        /// <param name="commandData">The command's data.</param>
        private void SetContentTypeCreatorIDListForLifeCycle(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            long lifeCycleID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycle,
                0,
                commandData.GetProperty("LifeCycleID", 0L));

            bool isGeneric = commandData.GetProperty("IsGeneric", false);

            // The EmbeddedData content type resolves its creator IDs as folder types. Every other
            // content type uses the repository type returned by GetRepositoryItemType.
            var contentType = (Meldanix.Workflow.WorkItemType)commandData.GetProperty("WorkItemContentType", 0L);
            var repositoryItemType = contentType == Meldanix.Workflow.WorkItemType.EmbeddedData ?
                RepositoryItemType.FolderType : contentType.GetRepositoryItemType();

            // The IDs are resolved in place in the array read from the command.
            long[] ids = commandData.GetInt64ArrayProperty("ContentTypeCreatorIDs");
            for (var i = 0; i < ids.Length; i++)
            {
                ids[i] = context.AllocateIDIfRequired(repositoryItemType, 0, ids[i]);
            }

            // Maps each resolved creator ID to its "IsWVObjectCreationDisabled" value. When an ID
            // appears twice, the first entry wins and later ones are ignored.
            var disableWVObjectCreationFlag = new Dictionary<long, bool>();

            Meldanix.Types.Element wvContentTypeCreatorFlagTypeList = commandData.GetElement("WVContentTypeCreatorIDFlags");
            if (wvContentTypeCreatorFlagTypeList != null)
            {
                var typeList = wvContentTypeCreatorFlagTypeList["List"] as Meldanix.Types.ElementList;

                if (typeList != null)
                {
                    foreach (Meldanix.Types.Element element in typeList)
                    {
                        long id = context.AllocateIDIfRequired(repositoryItemType, 0, Convert.ToInt64(element["ID"]));
                        bool val = Convert.ToBoolean(element["IsWVObjectCreationDisabled"]);

                        if (!disableWVObjectCreationFlag.ContainsKey(id))
                        {
                            disableWVObjectCreationFlag.Add(id, val);
                        }
                    }
                }
            }

            // For a generic life cycle, a non-empty flag list replaces the ID array: only the
            // dictionary is passed, and "ContentTypeCreatorIDs" is not used. A non-generic life
            // cycle always uses the ID array and ignores the flags.
            if (isGeneric)
            {
                if (disableWVObjectCreationFlag.Count > 0)
                {
                    dataAccess.SetLifeCycle2ContentTypeCreatorIDList_Generic(
                        disableWVObjectCreationFlag,
                        lifeCycleID,
                        contentType);
                }
                else
                {
                    dataAccess.SetLifeCycle2ContentTypeCreatorIDList_Generic(
                        lifeCycleID,
                        contentType,
                        ids);
                }
            }
            else
            {
                dataAccess.SetLifeCycle2ContentTypeCreatorIDList(lifeCycleID, contentType, ids);
            }
        }

        /// <summary>
        /// Adds the or update the graphical style.
        /// </summary>
        /// <param name="dataAccess">The data access.</param>
        /// <param name="context">The context for persistent store.</param>
        /// <param name="commandData">The command's data.</param>
        private void AddOrUpdateGraphicalStyle(WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData)
        {
            // The scope ID is resolved with the item type given by the "ScopeType" property, so
            // the same command can set styles for scopes other than life cycles.
            RepositoryItemType scopeType = (RepositoryItemType)commandData.GetProperty("ScopeType", 0L);
            long scopeID = context.AllocateIDIfRequired(scopeType, 0, commandData.GetProperty("Scope", 0L));
            long shapeID = context.AllocateIDIfRequired(
                RepositoryItemType.LifeCycleShape,
                0,
                commandData.GetProperty("ShapeID", 0L));

            FenteLor.wfgfxstyle wfGfxStyle = commandData.GetDataObject<FenteLor.wfgfxstyle>();
            wfGfxStyle.scopetype = (long)scopeType;
            wfGfxStyle.scope = scopeID;

            // A stylenum of 0 marks a new style. The mappings below use wfGfxStyle.stylenum as
            // read after AddGfxStyle returns.
            if (wfGfxStyle.stylenum == 0)
            {
                dataAccess.AddGfxStyle(scopeType, scopeID, wfGfxStyle);

                // Graphical style could be a new style created for adding on a LifeCycle Shape.
                // If this style is created for that purpose, update the life cycle shape information and register it to the context .
                if (shapeID != 0)
                {
                    dataAccess.UpdateStyleIDOnLifeCycleShape(shapeID, wfGfxStyle.stylenum);
                    context.AddLifeCycleShapeGraphicalStyleIDMapping(scopeID, shapeID, wfGfxStyle.stylenum);
                }
                else
                {
                    context.AddGraphicalStyleIDMapping(scopeType, scopeID, wfGfxStyle.stylenum);
                }
            }
            else
            {
                dataAccess.UpdateGfxStyle(wfGfxStyle.stylenum, wfGfxStyle);
            }
        }

        /// <summary>
        /// Resolves each life cycle ID through the save context and stores the context's studio
        /// version on it. An empty array writes nothing.
        /// </summary>
        public static void UpdateLifeCycleConfigVersion(SaveContext context, long[] idList)
        {
            var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
            var version = context.StudioVersionAsInt32;
            foreach (long localID in idList)
            {
                var id = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, localID);
                dataAccess.UpdateLifeCycleConfigVersion(id, version);
            }
        }
    }
}
