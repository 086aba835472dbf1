/*
 * Reads approval-workflow configuration from a named data source, and writes approver assignments
 * and work-item approval records back to it. The read methods share one pattern: check the
 * arguments, open a new DatabaseContext on the given data source name, run a prebuilt static query
 * with an id as its value, and turn each AggregateDataObject row into a result. Most results are
 * domain objects that receive the same data source name and the shared IApprovalProviderFacade. No
 * connection or result is kept between calls, so the single registered instance holds only the
 * facade and its query objects. The two Add methods first read the current approvers through the
 * matching Get method, then insert only the user type and id pairs that are not already stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Core.WAM;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Keywords;
using FenteLor;

namespace Meldanix.Workflow.Core.Data
{
    [ExcludeFromUnitTestCodeCoverage(@"We cannot abstract away Meldanix.Data")]
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IApprovalsDataAccess))]
    internal partial class ApprovalsDataAccess : DataAccessBase, IApprovalsDataAccess
    {
        #region Fields

        //The value to be used when determining the initial approval level id from the approvalworkitem table
        private const long _FIRSTAPPROVERLEVEL = -1;
        /// <summary>
        /// A negative sentinel level id, like _FIRSTAPPROVERLEVEL above. It cannot clash with a
        /// real level id passed into this class, because every level-id argument here must pass a
        /// greater-than-zero guard.
        /// </summary>
        private const long _AUTO_APPROVED_APPROVERLEVEL = -2;
        /// <summary>
        /// This is the only injected dependency. Every domain object built here, except
        /// AutoApprovalPath, receives it so that it can resolve its own related data later.
        /// </summary>
        private readonly IApprovalProviderFacade _approvalProviderFacade;
        /// <summary>
        /// The Where clause has three value placeholders, which take in order the content number,
        /// the content class number and the workflow content type. Distinct makes each approval
        /// process number appear once, even when the log holds many rows for the same work item.
        /// </summary>
        private IQuery _getProcessesForWorkItemFromAuditLogQuery = Select.Distinct
                            .Columns(workitemapprovallog1.Columns.APPROVALPROCNUM)
                            .From<workitemapprovallog1>(null)
                            .Where.Column(workitemapprovallog1.Columns.CONTENTNUM).Equals.Value
                            .And.Column(workitemapprovallog1.Columns.CONTENTCLASSNUM).Equals.Value
                            .And.Column(workitemapprovallog1.Columns.WFCONTENTTYPE).Equals.Value
                            .EndQuery;

        #endregion

        public ApprovalsDataAccess(IApprovalProviderFacade approvalProviderFacade)
        {
            // This fails fast, at construction, if the facade is missing. Otherwise the error
            // would only show up when a built ApprovalProcess or ApprovalRule first used it.
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            this._approvalProviderFacade = approvalProviderFacade;
        }

        #region Public Methods

        /// <summary>
        /// Returns every approval process in the data source, with no filter. A source with no
        /// processes gives an empty list, not null.
        /// </summary>
        public ICoreObjectList<IApprovalProcess> GetAllApprovalProcesses(string datasourcename)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));

            // A new context is opened per call, so the singleton instance holds no connection
            // state between calls or threads.
            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getAllApprovalProcesses);

            #endregion

            CoreObjectList<IApprovalProcess> approvalProcesses = new CoreObjectList<IApprovalProcess>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                // Each aggregate row carries one approvalprocess entity. It is wrapped together
                // with the data source name so that the built ApprovalProcess can query the same
                // source later.
                approvalprocess dataEntity = aggregateDataObject.GetDataObject<approvalprocess>(null);
                approvalProcesses.Add(new ApprovalProcess(datasourcename, dataEntity, this._approvalProviderFacade));
            }

            return approvalProcesses;
        }

        /// <summary>
        /// Works like GetAllApprovalProcesses, but the data source name comes from the session and
        /// the query is filtered by the session user's ID. It returns only the processes that query
        /// ties to that user.
        /// </summary>
        public ICoreObjectList<IApprovalProcess> GetAllApprovaProcessesForSession(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            CoreObjectList<IApprovalProcess> approvalProcesses = new CoreObjectList<IApprovalProcess>();
            // The session user's ID is the only query value. Only the session itself is guarded,
            // so a session whose User is null fails here.
            var aggregateDataObjects = (new DatabaseContext(session.DataSourceName)).Execute(ApprovalsDataAccess._getApprovalProcessesForUser, session.User.ID);

            foreach (AggregateDataObject dataObject in aggregateDataObjects)
            {
                approvalprocess entity = dataObject.GetDataObject<approvalprocess>(null);
                approvalProcesses.Add(new ApprovalProcess(session.DataSourceName, entity, this._approvalProviderFacade));
            }

            return approvalProcesses;
        }

        /// <summary>
        /// Loads the rules for one process as ApprovalRule objects, in the order the query returns
        /// them. An id of zero or less is rejected before any database work.
        /// </summary>
        public ICoreObjectList<IApprovalRule> GetApprovalRulesForApprovalProcessID(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getApprovalRulesForApprovalProcessIDQuery, approvalprocessid);

            #endregion

            CoreObjectList<IApprovalRule> approvalRules = new CoreObjectList<IApprovalRule>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvalrule1 dataEntity = aggregateDataObject.GetDataObject<approvalrule1>(null);
                approvalRules.Add(new ApprovalRule(datasourcename, dataEntity, this._approvalProviderFacade));
            }

            return approvalRules;
        }

        /// <summary>
        /// Resolves the keyword types linked to a process. The rows give only keyword type numbers,
        /// so each number is looked up in the full keyword type list from the provider.
        /// </summary>
        public ICoreObjectList<Meldanix.Keywords.IKeywordType> GetBusinessFieldsForApprovalProcess(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            CoreObjectList<Meldanix.Keywords.IKeywordType> keywordTypes = new CoreObjectList<Meldanix.Keywords.IKeywordType>();
            // The full keyword type list is fetched once, before the loop. Each row then costs
            // only an in-memory Find, not a separate provider call.
            ICoreObjectList<Meldanix.Keywords.IKeywordType> allKeyswordTypes = this._approvalProviderFacade.KeywordTypeProvider.GetKeywordTypes(datasourcename);

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getKeywordTypeIDsForApprovalProcessID, approvalprocessid);

            #endregion

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                keytypetable dataEntity = aggregateDataObject.GetDataObject<keytypetable>(null);

                // A number with no matching keyword type is skipped rather than added as null. For
                // example, linked numbers 3, 9 and 14, where only 3 and 14 exist, give a list of
                // two.
                Meldanix.Keywords.IKeywordType keywordType = allKeyswordTypes.Find(dataEntity.keytypenum);
                if (keywordType != null)
                {
                    keywordTypes.Add(keywordType);
                }
            }

            return keywordTypes;
        }

        /// <summary>
        /// This is an iterator method, so the guards and the query run only when the caller starts
        /// enumerating, not at the call. Each pair is the business field number and its name, taken
        /// straight from the approvprocxbusfield row.
        /// </summary>
        public IEnumerable<Tuple<long, string>> GetUnityFormFieldForApprovalProcess(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getUnityFormFieldsForApprovalProcessID, approvalprocessid);

            #endregion
            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvprocxbusfield dataEntity = aggregateDataObject.GetDataObject<approvprocxbusfield>(null);
                // Results are produced one row at a time, so enumerating twice runs the query
                // twice.
                yield return new Tuple<long, string>(dataEntity.businessfieldnum, dataEntity.businessfieldname);
            }
        }

        /// <summary>
        /// Builds ApprovalPath objects for a process and keeps them in exactly the order the query
        /// returns them. Callers that depend on path order rely on that query's ordering.
        /// </summary>
        public ICoreObjectList<IApprovalPath> GetOrderedApprovalPathsForApprovalProcessID(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getOrderedApprovalPathsForApprovalProcessIDQuery, approvalprocessid);

            #endregion

            CoreObjectList<IApprovalPath> approvalPaths = new CoreObjectList<IApprovalPath>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvalpath dataEntity = aggregateDataObject.GetDataObject<approvalpath>(null);
                approvalPaths.Add(new ApprovalPath(datasourcename, dataEntity, this._approvalProviderFacade));
            }

            return approvalPaths;
        }

        /// <summary>
        /// Builds auto-approval paths for a process. Unlike the other builders, AutoApprovalPath
        /// takes only the data source name and the row, not the provider facade.
        /// </summary>
        public ICoreObjectList<IAutoApprovalPath> GetOrderedAutoApprovalPathsForApprovalProcessID(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getOrderedAutoApprovalPathsForApprovalProcessIDQuery, approvalprocessid);

            #endregion

            CoreObjectList<IAutoApprovalPath> autoApprovalPaths = new CoreObjectList<IAutoApprovalPath>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvalautopath dataEntity = aggregateDataObject.GetDataObject<approvalautopath>(null);
                // The facade is not passed here, so an AutoApprovalPath has only its row data and
                // data source name to work with.
                autoApprovalPaths.Add(new AutoApprovalPath(datasourcename, dataEntity));
            }

            return autoApprovalPaths;
        }

        /// <summary>
        /// Returns the levels of one path, keyed by the path id rather than by a process id. The
        /// list keeps the query's row order.
        /// </summary>
        public ICoreObjectList<IApprovalLevel> GetOrderedApprovalLevelsForApprovalPathID(string datasourcename, long approvalpathid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalpathid, nameof(approvalpathid));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getOrderedApprovalLevelsForApprovalPathIDQuery, approvalpathid);

            #endregion

            CoreObjectList<IApprovalLevel> approvalLevels = new CoreObjectList<IApprovalLevel>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvallevel1 dataEntity = aggregateDataObject.GetDataObject<approvallevel1>(null);
                approvalLevels.Add(new ApprovalLevel(datasourcename, dataEntity, this._approvalProviderFacade));
            }

            return approvalLevels;
        }

        /// <summary>
        /// Returns the levels of every path in a process in one query, rather than one call per
        /// path through GetOrderedApprovalLevelsForApprovalPathID.
        /// </summary>
        public ICoreObjectList<IApprovalLevel> GetAllApprovalLevelsForProcess(string datasourcename, long processID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(processID, nameof(processID));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getApprovalLevelsForProcessQuery, processID);

            #endregion

            CoreObjectList<IApprovalLevel> approvalLevels = new CoreObjectList<IApprovalLevel>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvallevel1 dataEntity = aggregateDataObject.GetDataObject<approvallevel1>(null);
                approvalLevels.Add(new ApprovalLevel(datasourcename, dataEntity, this._approvalProviderFacade));
            }

            return approvalLevels;
        }

        /// <summary>
        /// Returns every user rule in a process in one query, with the same mapping as
        /// GetApprovalUserRulesForApprovalLevelID.
        /// </summary>
        public ICoreObjectList<IApprovalUserRule> GetAllUserRulesForProcess(string datasourcename, long processID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(processID, nameof(processID));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getApprovalUserRulesForProcessQuery, processID);

            #endregion

            CoreObjectList<IApprovalUserRule> approvalUserRules = new CoreObjectList<IApprovalUserRule>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvaluserrule dataEntity = aggregateDataObject.GetDataObject<approvaluserrule>(null);
                approvalUserRules.Add(new ApprovalUserRule(datasourcename, dataEntity, this._approvalProviderFacade));
            }

            return approvalUserRules;
        }

        /// <summary>
        /// Pairs each approver with the number of the user rule it belongs to, so callers can group
        /// approvers by rule after a single query for the whole process.
        /// </summary>
        public List<Tuple<long, IApprovalUser>> GetAllApprovalUsersForProcessIDByRule(string datasourcename, long processID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(processID, nameof(processID));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getApprovuserrulexapproverForProcessQuery, processID);

            #endregion

            List<Tuple<long, IApprovalUser>> users = new List<Tuple<long, IApprovalUser>>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvuserrulexapprover dataEntity = aggregateDataObject.GetDataObject<approvuserrulexapprover>(null);

                // A row names one kind of approver, and the first positive column wins in the
                // order user, group, role. For example, a row with user 0, group 12 and role 3
                // becomes a Group approver with id 12. A row where all three are zero or less adds
                // nothing.
                if (dataEntity.approvalusernum > 0)
                {
                    users.Add(new Tuple<long, IApprovalUser>(dataEntity.approvuserrulenum, new ApprovalUser(datasourcename, ApprovalUserType.User, dataEntity.approvalusernum, this._approvalProviderFacade)));
                }
                else if (dataEntity.approvalusergroupnum > 0)
                {
                    users.Add(new Tuple<long, IApprovalUser>(dataEntity.approvuserrulenum, new ApprovalUser(datasourcename, ApprovalUserType.Group, dataEntity.approvalusergroupnum, this._approvalProviderFacade)));
                }
                else if (dataEntity.approvalrolenum > 0)
                {
                    users.Add(new Tuple<long, IApprovalUser>(dataEntity.approvuserrulenum, new ApprovalUser(datasourcename, ApprovalUserType.Role, dataEntity.approvalrolenum, this._approvalProviderFacade)));
                }
            }
            return users;
        }

        /// <summary>
        /// Pairs each default approver with its level number, across every level of the process, in
        /// one query.
        /// </summary>
        public List<Tuple<long, IApprovalUser>> GetDefaultApprovalUsersForProcessIDByLevel(string datasourcename, long processID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(processID, nameof(processID));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getApprovlevelxapprovuserForProcessQuery, processID);

            #endregion

            List<Tuple<long, IApprovalUser>> users = new List<Tuple<long, IApprovalUser>>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvlevelxapprovuser dataEntity = aggregateDataObject.GetDataObject<approvlevelxapprovuser>(null);
                // The user type is stored as a number and cast directly to ApprovalUserType. A
                // single approvalusernum column holds the id for every type, unlike the rule cross
                // table, which has one column per type.
                ApprovalUserType userType = (ApprovalUserType)dataEntity.approvalusertype;
                users.Add(new Tuple<long, IApprovalUser>(dataEntity.approvallevelnum, new ApprovalUser(datasourcename, userType, dataEntity.approvalusernum, this._approvalProviderFacade)));
            }

            return users;
        }

        /// <summary>
        /// Returns the user rules attached to one level. The mapping matches
        /// GetAllUserRulesForProcess, but the query is narrowed to the level id.
        /// </summary>
        public ICoreObjectList<IApprovalUserRule> GetApprovalUserRulesForApprovalLevelID(string datasourcename, long approvallevelid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvallevelid, nameof(approvallevelid));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getApprovalUserRulesForApprovalLevelIDQuery, approvallevelid);

            #endregion

            CoreObjectList<IApprovalUserRule> approvalUserRules = new CoreObjectList<IApprovalUserRule>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvaluserrule dataEntity = aggregateDataObject.GetDataObject<approvaluserrule>(null);
                approvalUserRules.Add(new ApprovalUserRule(datasourcename, dataEntity, this._approvalProviderFacade));
            }

            return approvalUserRules;
        }

        /// <summary>
        /// Builds reminder notifications for a process and keeps the row order from the query,
        /// which sets the order notifications are taken in.
        /// </summary>
        public ICoreObjectList<IApprovalNotification> GetOrderedReminderNotifications(string datasourcename, long processID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(processID, nameof(processID));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            #region Query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getOrderedReminderNotificationsQuery, processID);

            #endregion

            CoreObjectList<IApprovalNotification> approvalNotifications = new CoreObjectList<IApprovalNotification>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvalnotification1 dataEntity = aggregateDataObject.GetDataObject<approvalnotification1>(null);
                approvalNotifications.Add(new ApprovalNotification(datasourcename, dataEntity, this._approvalProviderFacade));
            }

            return approvalNotifications;
        }

        /// <summary>
        /// Collects the work item type numbers linked to a process, with each number appearing
        /// once.
        /// </summary>
        public List<long> GetWorkItemTypeIdsForApprovalProcessId(string datasourcename, long processID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(processID, nameof(processID));

            DatabaseContext databaseContext = new(datasourcename);

            #region query

            IEnumerable<AggregateDataObject> aggregateDataObjects = databaseContext
                .Execute(ApprovalsDataAccess._getWorkItemTypesForApprovalProcessQuery, processID);

            #endregion

            List<long> workItemTypeIds = new List<long>();

            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                approvprocxitemtype dataEntity = aggregateDataObject.GetDataObject<approvprocxitemtype>(null);
                // Repeats are dropped and first-seen order is kept. For example, rows 5, 7, 5 give
                // [5, 7]. The Contains check scans the list each time, which is linear per row.
                if (!workItemTypeIds.Contains(dataEntity.itemtypenum))
                {
                    workItemTypeIds.Add(dataEntity.itemtypenum);
                }
            }

            return workItemTypeIds;
        }

        /// <summary>
        /// Reads the approvers assigned directly to one level. AddApprovalUserToLevel also uses it
        /// to find the pairs already stored.
        /// </summary>
        public List<IApprovalUser> GetApprovalUsersForLevelID(string datasourcename, long levelID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(levelID, nameof(levelID));
            DatabaseContext databaseContext = new(datasourcename);

            List<IApprovalUser> approvalUsers = new List<IApprovalUser>();
            var aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getApprovalUsersForLevelIDQuery, levelID);

            foreach (AggregateDataObject dataObject in aggregateDataObjects)
            {
                approvlevelxapprovuser entity = dataObject.GetDataObject<approvlevelxapprovuser>(null);
                // As in GetDefaultApprovalUsersForProcessIDByLevel, the stored type number becomes
                // the enum and approvalusernum supplies the id for any type.
                ApprovalUserType userType = (ApprovalUserType)entity.approvalusertype;

                approvalUsers.Add(new ApprovalUser(datasourcename, userType, entity.approvalusernum, this._approvalProviderFacade));
            }
            return approvalUsers;
        }

        /// <summary>
        /// Reads the approvers of one user rule, with the same user, group, role precedence as
        /// GetAllApprovalUsersForProcessIDByRule. AddApprovalUserToUserRule uses it to find
        /// existing pairs.
        /// </summary>
        public List<IApprovalUser> GetApprovalUsersForUserRuleID(string datasourcename, long userRuleID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(userRuleID, nameof(userRuleID));
            DatabaseContext databaseContext = new(datasourcename);

            List<IApprovalUser> approvalUsers = new List<IApprovalUser>();
            var aggregateDataObjects = databaseContext.Execute(ApprovalsDataAccess._getApprovalUsersForUserRuleIDQuery, userRuleID);

            foreach (AggregateDataObject dataObject in aggregateDataObjects)
            {
                approvuserrulexapprover entity = dataObject.GetDataObject<approvuserrulexapprover>(null);

                // Only the first positive column is used. A row with no positive id in any of the
                // three columns is left out of the result.
                if (entity.approvalusernum > 0)
                {
                    approvalUsers.Add(new ApprovalUser(datasourcename, ApprovalUserType.User, entity.approvalusernum, this._approvalProviderFacade));
                }
                else if (entity.approvalusergroupnum > 0)
                {
                    approvalUsers.Add(new ApprovalUser(datasourcename, ApprovalUserType.Group, entity.approvalusergroupnum, this._approvalProviderFacade));
                }
                else if (entity.approvalrolenum > 0)
                {
                    approvalUsers.Add(new ApprovalUser(datasourcename, ApprovalUserType.Role, entity.approvalrolenum, this._approvalProviderFacade));
                }
            }
            return approvalUsers;
        }

        /// <summary>
        /// Adds approvers to a level, skipping those already assigned. An empty list inserts
        /// nothing. A null list is rejected before the database is touched.
        /// </summary>
        public void AddApprovalUserToLevel(string datasourcename, long levelID, IEnumerable<IApprovalUser> userList)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(levelID, nameof(levelID));
            Guard.VerifyArgumentNotNull(userList, nameof(userList));

            DatabaseContext databaseContext = new(datasourcename);

            // The current assignments are read once, before inserting. The array is not updated
            // inside the loop, so it reflects only what was stored before this call.
            IApprovalUser[] existingUsers = this.GetApprovalUsersForLevelID(datasourcename, levelID).ToArray();

            foreach (IApprovalUser user in userList)
            {
                // Two approvers count as the same only when both type and id match. For example,
                // with (User, 4) stored and a list of (User, 4) and (Group, 4), only (Group, 4) is
                // inserted.
                if (!existingUsers.Any(o => o.UserType == user.UserType && o.UserID == user.UserID))
                {
                    approvlevelxapprovuser entity = new approvlevelxapprovuser
                    {
                        approvallevelnum = levelID,
                        approvalusertype = (long)user.UserType,
                        approvalusernum = user.UserID
                    };
                    // Each new assignment is written with its own Insert call on the shared
                    // context. Its type is stored as the enum's number, which is the number
                    // GetApprovalUsersForLevelID casts back.
                    databaseContext.Insert(entity);
                }
            }
        }

        /// <summary>
        /// Adds approvers to a user rule, skipping type and id pairs already present. The duplicate
        /// check works the same way as in AddApprovalUserToLevel.
        /// </summary>
        public void AddApprovalUserToUserRule(string datasourcename, long userRuleID, IEnumerable<IApprovalUser> userList)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(userRuleID, nameof(userRuleID));
            Guard.VerifyArgumentNotNull(userList, nameof(userList));
            DatabaseContext databaseContext = new(datasourcename);
            // The existing pairs come through the same column precedence used for reading. Skip
            // decisions therefore match what GetApprovalUsersForUserRuleID would report.
            IApprovalUser[] existingUsers = this.GetApprovalUsersForUserRuleID(datasourcename, userRuleID).ToArray();

            foreach (IApprovalUser user in userList)
            {
                if (!existingUsers.Any(o => o.UserType == user.UserType && o.UserID == user.UserID))
                {
                    approvuserrulexapprover entity = new approvuserrulexapprover
                    {
                        approvuserrulenum = userRuleID
                    };
                    // The rule cross table has a separate column for each approver kind, so the
                    // user's id goes into the column for its type and the other two are left
                    // unset. This mirrors how GetApprovalUsersForUserRuleID reads the row back.
                    switch (user.UserType)
                    {
                        case ApprovalUserType.User:
                            entity.approvalusernum = user.UserID;
                            break;
                        case ApprovalUserType.Group:
                            entity.approvalusergroupnum = user.UserID;
                            break;
                        case ApprovalUserType.Role:
                            entity.approvalrolenum = user.UserID;
                            break;
                    }
                    databaseContext.Insert(entity);
                }
            }
        }

        /// <summary>
        /// Writes a new approval state row for a work item and returns the result of Insert. No
        /// existing-row check is made here, so callers decide between this method and
        /// UpdateExistingWorkItemApproval.
        /// </summary>
        public bool InsertNewWorkItemApproval(string datasourcename, IWorkItemApproval workitemapproval)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentNotNull(workitemapproval, nameof(workitemapproval));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);

            // Enum values, the content type and the approval status, are stored as their numbers.
            // UpdateExistingWorkItemApproval writes the same casts.
            workitemapproval1 workitemapprovalItem = new workitemapproval1
            {
                contentnum = workitemapproval.ContentID,
                contentclassnum = workitemapproval.ClassID,
                wfcontenttype = (long)workitemapproval.ContentType,
                approvalprocnum = workitemapproval.ApprovalProcessID,
                approvallevelnum = workitemapproval.ApprovalLevelID,
                approvalstatus = (long)workitemapproval.ApprovalStatus,
                notifyseqnum = workitemapproval.CurrentNotificationSequenceNum,
                flags = workitemapproval.Flags,
                approvalpathnum = workitemapproval.ApprovalPathID
            };

            // The bool returned by Insert is passed straight back to the caller.
            return databaseContext.Insert(workitemapprovalItem);
        }

        /// <summary>
        /// Updates an existing work item approval row through a static query and returns the long
        /// value that Execute yields for it.
        /// </summary>
        public long UpdateExistingWorkItemApproval(string datasourcename, IWorkItemApproval workitemapproval)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentNotNull(workitemapproval, nameof(workitemapproval));

            DatabaseContext databaseContext = new DatabaseContext(datasourcename);
            // The values must follow the query's placeholder order. First come the five values
            // being set: level, status, notification sequence, flags and path. Then come the four
            // that pick the row: content, class, content type and process. Swapping any of them
            // writes into the wrong column or matches the wrong row.
            return databaseContext.Execute(ApprovalsDataAccess._updateExistingApprover,
                workitemapproval.ApprovalLevelID,
                (long)workitemapproval.ApprovalStatus,
                workitemapproval.CurrentNotificationSequenceNum,
                workitemapproval.Flags,
                workitemapproval.ApprovalPathID,
                workitemapproval.ContentID,
                workitemapproval.ClassID,
                (long)workitemapproval.ContentType,
                workitemapproval.ApprovalProcessID
            );
        }

        #endregion
    }
}
