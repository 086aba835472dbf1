using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Common.Core;
using Meldanix.Core;
using FenteLor;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
    /// <summary>
    /// Static helpers shared by work item result sets: they turn reader rows into queue data, step
    /// through results under auto-feed or auto-work locks, and refresh those results.
    /// </summary>
    public static class WorkItemResultsUtils
    {
        /// <summary>
        /// Shared empty list. Callers must never add to it, because every holder of the reference
        /// sees the same instance.
        /// </summary>
        public static readonly IList<Int64> NoAssignments = new List<Int64>();

        /// <summary>
        /// Extracts a queue from a data reader.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>The queue.</returns>
        public static IQueue GetQueueFromDataReader(ISession session, IDataReaderAdapter dataReader)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session));
            Guard.VerifyArgumentNotNull(dataReader, nameof (dataReader));

            // Get queue
            Int64 stateId = Convert.ToInt64(dataReader[workitemlc.Columns.STATENUM]);
            // The cached lookup is tried first. The uncached one is used only when the cache
            // misses, so a queue created after the cache was filled is still found.
            IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            var queue = queueProvider.GetQueue(session.DataSourceName, stateId);
            if (queue == null)
            {
                queue = queueProvider.GetQueueNoCache(session.DataSourceName, stateId);
                if (queue == null)
                {
                    // A row whose state number matches no queue, cached or uncached, ends the read
                    // here rather than yielding a result with no queue.
                    throw new InvalidOperationException($"Unable to find Queue {stateId}");
                }
            }

            return queue;
        }

        /// <summary>
        /// Adds queue information to an <see cref="IPropertyContainer"/> if specified.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="propertyContainer">The property container.</param>
        /// <param name="dataReader">The data reader.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="addAssignments">if set to <c>true</c> [add assignments].</param>
        public static void PostLoad(ISession session, IPropertyContainer propertyContainer, IDataReaderAdapter dataReader, IQueue queue, bool addAssignments)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session));
            Guard.VerifyArgumentNotNull(propertyContainer, nameof (propertyContainer));
            Guard.VerifyArgumentNotNull(dataReader, nameof (dataReader));
            Guard.VerifyArgumentNotNull(queue, nameof (queue));

            // A missing column anywhere in this block, outside the ownership part, is logged by
            // name and rethrown. A partly filled container never reaches the caller silently.
            try
            {
                var entryDate = Convert.ToDateTime(dataReader[workitemlc.Columns.TRANSDATE]);
                propertyContainer["EntryDate"] = entryDate;
                propertyContainer["QueueExclusiveView"] = queue.IsExclusiveView;
                propertyContainer["QueueNum"] = queue.ID;
                propertyContainer["QueueName"] = queue.Name;

                if (addAssignments)
                {
                    switch (queue.LoadBalanceType)
                    {
                        case LoadBalanceType.NONE:
                            // No assignment needed
                            break;
                        case LoadBalanceType.KEYWORD_USER:
                        {
                            // When the default recipient has no keyword type configured, 0 is
                            // passed, and that lookup throws unless a keyword type with ID 0
                            // exists.
                            AddMatchKeywordToUserNameAssignmentInfo(session, propertyContainer, dataReader,
                                queue.LoadBalanceConfiguration.DefaultRecipient?.KeywordTypeID ?? 0);
                            break;
                        }
                        default:
                            // Unity code path
                            if (queue.IsUnityLifeCycle)
                            {
                                // Unity life cycle rows carry the assignment directly in the
                                // wflbaid and wflbatype columns, so no lookup is needed.
                                propertyContainer["AssignmentID"] = dataReader["wflbaid"];
                                propertyContainer["AssignmentType"] = dataReader["wflbatype"];
                            }
                            // Old code path
                            else
                            {
                                AddLegacyLoadBalancingAssignmentInfo(session, propertyContainer, dataReader, 
                                    queue.LoadBalanceMemberType);
                            }

                            break;
                    }
                }

                // OwnedStatus
                // OwnerNum
                // OwnedSince
                if (queue.SupportsOwnership)
                {
                    // An IndexOutOfRangeException from the ownership columns is swallowed here, so
                    // rows without ownership columns still load. The outer handler is never
                    // reached for these fields.
                    try
                    {
                        propertyContainer["OwnerNum"] = dataReader[workitemlc.Columns.OWNERNUM];
                        propertyContainer["OwnedStatus"] = dataReader[workitemlc.Columns.OWNEDSTATUS];
                        // A null OwnedSince is skipped, because Convert.ToDateTime would throw on
                        // DBNull. The property is then left unset.
                        if (!DBNull.Value.Equals(dataReader[workitemlc.Columns.OWNEDSINCE]))
                        {
                            var ownedSince = Convert.ToDateTime(dataReader[workitemlc.Columns.OWNEDSINCE]);
                            propertyContainer["OwnedSince"] = ownedSince;
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                        // no ownership properties, item may be out dated.
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // For a missing column, the exception message carries the field name, so the log
                // names the absent column.
                DiagnosticsLogger.WriteErrorMessage("Missing Field '" + e.Message + "'");
                throw;
            }
        }

        #region CommonMoveNext and AutoFeed/AutoWork Support

        /// <summary>
        /// These delegates let the result classes hand in their own cursor, current-item and queue
        /// accessors, so that one set of helpers serves them all.
        /// </summary>
        public delegate IQueue GetQueueDelegate();

        public delegate IWorkItemQueryImpl GetQueryDelegate();

        public delegate bool MoveNextDelegate();

        public delegate IWorkItem GetCurrentItemDelegate();

        public delegate void SetCurrentItemDelegate(IWorkItem item);

        public delegate void BaseRefreshDelegate();

        /// <summary>
        /// Common IViewResults.MoveNext implementation.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="fnGetQueue">Callback to extract the current <see cref="IQueue"/>.</param>
        /// <param name="fnGetQuery">Callback to extract the current <see cref="IWorkItemQueryImpl"/>.</param>
        /// <param name="autofeed">if set to <c>true</c> [autofeed].</param>
        /// <param name="autowork">if set to <c>true</c> [autowork].</param>
        /// <param name="lockedItem">The special <see cref="IWorkItem"/> found during AUTOWORK/AUTOFEED processing that must be processed before others.</param>
        /// <param name="reuseLockedWorkItem">Indicates where <c>lockedItem</c> can be re-used.</param>
        /// <param name="fnBaseMoveNext">Base class MoveNext callback for retrieving data from the underlying data reader.</param>
        /// <param name="fnGetCurrent">Callback to extract the current <see cref="IWorkItem"/>.</param>
        /// <param name="fnSetCurrent">Callback to set the <see cref="IWorkItem"/> into the session cache.</param>
        /// <returns>true if the move forward succeeds.</returns>
        public static bool CommonMoveNext(
            ISession session,
            GetQueueDelegate fnGetQueue,
            GetQueryDelegate fnGetQuery,
            bool autofeed,
            bool autowork,
            ref IWorkItem lockedItem,
            ref bool reuseLockedWorkItem,
            MoveNextDelegate fnBaseMoveNext,
            GetCurrentItemDelegate fnGetCurrent,
            SetCurrentItemDelegate fnSetCurrent)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(fnGetQueue, nameof(fnGetQueue));
            Guard.VerifyArgumentNotNull(fnGetQuery, nameof(fnGetQuery));
            Guard.VerifyArgumentNotNull(fnBaseMoveNext, nameof(fnBaseMoveNext));
            Guard.VerifyArgumentNotNull(fnGetCurrent, nameof(fnGetCurrent));
            Guard.VerifyArgumentNotNull(fnSetCurrent, nameof(fnSetCurrent));
            Guard.DoNotVerify(lockedItem);

            // Results that fail the keyword check are skipped by looping again. The loop ends on
            // the first acceptable item or when the cursor is exhausted.
            IWorkItemQueryImpl query = fnGetQuery();
            bool querytimesecuritykeywords = SystemProperties.GetSystemProperties(session.DataSourceName).QueryTimeSecurityKeywords;
            bool retVal = false;
            bool search = true;
            bool badResult = false;
            while (search)
            {
                // Auto-feed takes priority over auto-work when both flags are set.
                if (autofeed)
                {
                    retVal = CommonAutoFeedMoveNext(
                        session, fnGetQueue, ref lockedItem, ref reuseLockedWorkItem,
                        fnBaseMoveNext, fnGetCurrent, fnSetCurrent);
                }
                else if (autowork)
                {
                    retVal = CommonAutoWorkMoveNext(
                        session, ref lockedItem, ref reuseLockedWorkItem,
                        fnBaseMoveNext, fnGetCurrent, fnSetCurrent);
                }
                else
                {
                    retVal = fnBaseMoveNext();
                }

                if (retVal)
                {
                    badResult = false;
                    // Security keywords are checked per item only when the system does not already
                    // apply them in the query and the query is part of a compound query.
                    if (!querytimesecuritykeywords && query.IsPartOfCompoundQuery)
                    {
                        IWorkItem workItem = fnGetCurrent();
                        IQueue queue = fnGetQueue();
                        if (queue.RespectSecurityKeywords)
                        {
                            badResult = WorkflowUtils.WrongSecurityKeywords(session, workItem);
                        }
                    }
                    if (badResult)
                    {
                        // Setting retVal to false while search stays true advances to the next
                        // item, so a rejected item is never returned.
                        retVal = false;
                        search = true;
                    }
                    else
                    {
                        search = false;
                    }
                }
                else
                {
                    search = false;
                }
            }

            IQueueQueryStrategy strategy = query?.Strategy;
            // Clearance is created unless the strategy settings explicitly turn it off. A missing
            // query, strategy or settings counts as on.
            if (retVal && (strategy?.Settings?.GenerateSecurityOverrides ?? true))
            {
                WorkflowSecurityClearance
                    .For(session, fnGetCurrent(), fnGetQueue().OverridePrimaryItemModificationRights)
                    .CreateContentInQueueClearance(fnGetQueue());
            }
            return retVal;
        }

        /// <summary>
        /// Similar to <see cref="WorkItemResultsUtils.CommonMoveNext"/> except that work item records are returned as <see cref="Int64"/>
        /// instead, and the data reader points at work items in multiple queues.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="assignmentIdList">An <see cref="IList{T}"/> of <see cref="long"/> values that represent the assignment IDs of the current <see cref="IWorkItem"/>.</param>
        /// <param name="fnCursorMoveNext">Base class MoveNext delegate for moving a <see cref="IDataReaderAdapter"/> cursor forward.</param>
        /// <param name="fnGetCursorItem">Callback to extract a data reader cursor <see cref="IWorkItem"/>.</param>
        /// <param name="fnGetCurrentItem">Callback to extract the current <see cref="IWorkItem"/>.</param>
        /// <param name="fnSetCurrentItem">Callback to set the <see cref="IWorkItem"/> into the session cache.</param>
        /// <param name="fnGetQueue">Callback to extract the current <see cref="IQueue"/>.</param>
        /// <param name="fnGetQuery">Callback to extract the current <see cref="IWorkItemQueryImpl"/>.</param>
        public static bool MoveNextWithAssignments(
            ISession session, out List<Int64> assignmentIdList,
            MoveNextDelegate fnCursorMoveNext,
            GetCurrentItemDelegate fnGetCursorItem,
            GetCurrentItemDelegate fnGetCurrentItem,
            SetCurrentItemDelegate fnSetCurrentItem,
            GetQueueDelegate fnGetQueue,
            GetQueryDelegate fnGetQuery)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session));
            Guard.VerifyArgumentNotNull(fnCursorMoveNext, nameof (fnCursorMoveNext));
            Guard.VerifyArgumentNotNull(fnGetCursorItem, nameof (fnGetCursorItem));
            Guard.VerifyArgumentNotNull(fnGetCurrentItem, nameof (fnGetCurrentItem));
            Guard.VerifyArgumentNotNull(fnSetCurrentItem, nameof (fnSetCurrentItem));
            Guard.VerifyArgumentNotNull(fnGetQueue, nameof (fnGetQueue));
            Guard.VerifyArgumentNotNull(fnGetQuery, nameof (fnGetQuery));
            
            // A new list is returned on every call, even when nothing is found, so out callers
            // never see null.
            assignmentIdList = new List<Int64>();
            
            // A non-null current item means the cursor already sits on the row of the next item.
            // That row is taken as the new current item before advancing, and its assignment is
            // kept.
            IWorkItem currentWorkItem = fnGetCurrentItem();
            IWorkItem workItem = null;
            if (currentWorkItem != null)
            {
                workItem = fnGetCursorItem();
                if (workItem != null)
                {
                    IPropertyContainer propBag = workItem;
                    // A null, DBNull or non-positive AssignmentID adds nothing to the list.
                    if (propBag["AssignmentID"] != null && !(propBag["AssignmentID"] is DBNull))
                    {
                        long assignmentId = Convert.ToInt64(propBag["AssignmentID"]);
                        if (assignmentId > 0)
                        {
                            assignmentIdList.Add(assignmentId);
                        }
                    }
                }
                fnSetCurrentItem(workItem);
            }

            // Consecutive rows for the same work item are folded together. For example, three rows
            // of item 7 with assignments 4, 0 and 9 give the list [4, 9]. The loop stops on the
            // first row of a different item and leaves the cursor on it for the next call.
            while (fnCursorMoveNext())
            {
                IWorkItem currentItem = fnGetCurrentItem();
                workItem = fnGetCursorItem();
                
                // this sets the currnet item as well
                if (currentItem == null)
                {
                    fnSetCurrentItem(workItem);
                }

                // If the cursor item is null after the current item was null, this Equals call
                // throws a NullReferenceException.
                if (fnGetCurrentItem().Equals(workItem))
                {
                    IPropertyContainer propBag = workItem;
                    object assignmentIDObj = propBag["AssignmentID"];
                    if (assignmentIDObj != null && !(assignmentIDObj is DBNull))
                    {
                        long assignmentId = Convert.ToInt64(assignmentIDObj);
                        if (assignmentId > 0)
                        {
                            assignmentIdList.Add(assignmentId);
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            IWorkItem theitem = fnGetCurrentItem();
            
            // Generate a security override item
            IWorkItemQueryImpl query = fnGetQuery();
            IQueueQueryStrategy strategy = query?.Strategy;
            if (theitem != null && (strategy?.Settings?.GenerateSecurityOverrides ?? true))
            {
                WorkflowSecurityClearance
                    .For(session, fnGetCurrentItem(), fnGetQueue().OverridePrimaryItemModificationRights)
                    .CreateContentInQueueClearance(fnGetQueue());
            }            
            // The result is false only when no current item remains, meaning the cursor was
            // exhausted with nothing pending.
            return theitem != null;
        }

        private static bool CommonAutoFeedMoveNext(
            ISession session,
            GetQueueDelegate fnGetQueue,
            ref IWorkItem lockedItem,
            ref bool reuseLockedItem,
            MoveNextDelegate fnBaseMoveNext,
            GetCurrentItemDelegate fnGetCurrentItem,
            SetCurrentItemDelegate fnSetCurrentItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(fnGetQueue);
            Guard.DoNotVerify(lockedItem);
            Guard.DoNotVerify(fnBaseMoveNext);
            Guard.DoNotVerify(fnGetCurrentItem);
            Guard.DoNotVerify(fnSetCurrentItem);
            
            bool retVal = false;
            // After a refresh that kept the locked item, that item is handed back exactly once,
            // before any new rows are read.
            if (reuseLockedItem && (lockedItem != null))
            {
                fnSetCurrentItem(lockedItem);
                reuseLockedItem = false;
                retVal = true;
            }
            else if (lockedItem == null)
            {
                // If an item is still locked and not marked for reuse, nothing is read and false
                // is returned. The caller must release the lock first.
                while (fnBaseMoveNext())
                {
                    IWorkItem workItem = fnGetCurrentItem();
                    // An item already holding an auto-feed lock is accepted as is. Otherwise this
                    // session tries to take the lock and moves on to the next row if it fails.
                    retVal = WorkflowUtils.IsLocked(session, workItem, LockType.AUTOFEED);
                    if (retVal == false)
                    {
                        // Try to get the lock
                        retVal = CommonCreateAutoFeedLock(
                            session, fnGetQueue, workItem, ref lockedItem, ref reuseLockedItem);
                    }
                    else
                    {
                        lockedItem = workItem;
                    }
   
                    if (retVal)
                    {
                        reuseLockedItem = false;
                        break;
                    }
                }
            }
            return retVal;
        }

        private static bool CommonCreateAutoFeedLock(
            ISession session, GetQueueDelegate fnGetQueue, IWorkItem workItem,
            ref IWorkItem lockedItem, ref bool reuseLockedItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(fnGetQueue);
            Guard.DoNotVerify(workItem);
            Guard.DoNotVerify(lockedItem);
            
            bool retVal = false;

            IQueue queue = fnGetQueue();
            // The auto-feed lock takes the place of the ordinary work item lock, so the WORKITEM
            // lock is released once the auto-feed lock is held.
            if (WorkflowUtils.TryCreateAutofeedLock(session, workItem, queue.IsExclusiveView))
            {
                lockedItem = workItem;
                reuseLockedItem = false;
                WorkflowUtils.TryUnlockWorkItem(session, workItem, LockType.WORKITEM);

                // WorkItems can be autofed back to the same queue (via LCA action rule), 
                // release lock as if work item has been moved to another queue
                ILifeCycle lifeCycle = ServiceProvider.GetRequiredService<ILifeCycleProvider>()
                    .GetLifeCycle(session.DataSourceName, queue.LifeCycleID);
                IQueue currentQueue = lifeCycle?.GetQueueContainingWorkItem(session.DataSourceName, workItem);

                // If the item is no longer in this queue, for example because it was routed
                // elsewhere, the auto-feed lock is dropped right away. Even so, true is still
                // returned, so the caller gets the item with lockedItem set to null.
                if (currentQueue == null || currentQueue.ID != queue.ID)
                {
                    CommonReleaseAutoFeedLock(session, ref lockedItem, ref reuseLockedItem);
                }
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Releasing is a no-op when nothing is locked. Otherwise both by-ref values are cleared,
        /// so the next MoveNext searches from scratch.
        /// </summary>
        public static void CommonReleaseAutoFeedLock(ISession session, ref IWorkItem lockedItem, ref bool reuseLockedItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(lockedItem);
            
            if (lockedItem != null)
            {
                reuseLockedItem = false;
                WorkflowUtils.TryUnlockWorkItem(session, lockedItem, LockType.AUTOFEED);
                lockedItem = null;
            }
        }

        private static bool CommonAutoWorkMoveNext(
            ISession session,
            ref IWorkItem lockeditem,
            ref bool reuseLockedItem,
            MoveNextDelegate fnBaseMoveNext,
            GetCurrentItemDelegate fnGetCurrentItem,
            SetCurrentItemDelegate fnSetCurrentItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(lockeditem);
            Guard.DoNotVerify(fnBaseMoveNext);
            Guard.DoNotVerify(fnGetCurrentItem);
            Guard.DoNotVerify(fnSetCurrentItem);
            
            bool retVal = false;
            // The non-short-circuit & evaluates both operands, which gives the same result here
            // because neither operand has side effects.
            if ((lockeditem != null) & reuseLockedItem)
            {
                fnSetCurrentItem(lockeditem);
                reuseLockedItem = false;
                retVal = true;
            }
            else if (lockeditem == null)
            {
                while (fnBaseMoveNext())
                {
                    IWorkItem workItem = fnGetCurrentItem();
                    // Unlike auto-feed, the auto-work path only locks the item and does not check
                    // which queue it is in.
                    retVal = WorkflowUtils.IsLocked(session, workItem, LockType.AUTOWORK);
                    if (!retVal)
                    {
                        // Try to get the lock
                        retVal = WorkflowUtils.TryLockWorkItem(
                            session, workItem, LockType.AUTOWORK, out LockableItem _);
                    }

                    if (retVal)
                    {
                        lockeditem = workItem;
                        reuseLockedItem = false;
                        break;
                    }
                }
            }
            return retVal;
        }

        #endregion

        /// <summary>
        /// Adds the match keyword to user name assignment info.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="propbag">The propbag container to add these to.</param>
        /// <param name="dataReader">The data reader.</param>
        /// <param name="keywordTypeId">The keyword type id.</param>
        private static void AddMatchKeywordToUserNameAssignmentInfo(ISession session, IPropertyContainer propbag, IDataReaderAdapter dataReader, Int64 keywordTypeId)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(propbag);
            Guard.DoNotVerify(dataReader);
            Guard.DoNotVerify(keywordTypeId);

            // KEYWORD_USER load balance
            KeywordType keyWordType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeId);
            if (null == keyWordType)
            {
                throw new InvalidOperationException($"Failed to find keyword type ID {keywordTypeId}");
            }
            int countColumns = dataReader.FieldCount;
            for (int i = 0; i < countColumns; i++)
            {
                // Only non-null columns whose names start with "wflba" are treated as keyword
                // values. The first value that matches a cached user name wins.
                if (!dataReader.IsDBNull(i) && dataReader.GetName(i).ToLower().StartsWith("wflba"))
                {
                    string keywordValue = dataReader.GetString(i).TrimEnd();

                    // Decrypt the value if necessary so that we can compare with the username
                    if (keyWordType.IsEncrypted && !StringUtils.IsNullOrEmpty(keywordValue))
                    {
                        // Encrypted keyword values are decrypted before the user lookup, because
                        // the cache is searched by plain user name.
                        keywordValue = EncryptedKeywordUtility.DecryptIfNecessary(keywordValue, keyWordType).ToString();
                    }
                    UserInfo userInfo = UserInfoList.GetCachedUserInfo(session.DataSourceName).Find(keywordValue);
                    if (userInfo != null)
                    {
                        propbag["AssignmentID"] = userInfo.ID;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the legacy load balancing assignment info.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="propertyContainer">The property container to add information to.</param>
        /// <param name="dataReader">The data reader with member information.</param>
        /// <param name="memberType">Type of the member.</param>
        private static void AddLegacyLoadBalancingAssignmentInfo(ISession session, IPropertyContainer propertyContainer, IDataReaderAdapter dataReader, LoadBalanceMemberType memberType)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(propertyContainer);
            Guard.DoNotVerify(dataReader);
            Guard.DoNotVerify(memberType);
            
            // Load Balance configuration has changed do not try to load extended properties
            switch ((LoadBalanceMemberType)((long)memberType - 1L))
            {
                // OLD_LOAD_BALANCE_USER
                case LoadBalanceMemberType.ExistingSystemMember:
                    propertyContainer["AssignmentID"] = dataReader["wflbuserid"];
                    break;

                // OLD_LOAD_BALANCE_GROUP
                case LoadBalanceMemberType.QueueResponsiblePerson:
                    propertyContainer["AssignmentID"] = dataReader["wflbgroupid"];
                    break;
                
                // OLD_LOAD_BALANCE_ROLE
                case LoadBalanceMemberType.QueueResponsibleGroup:
                    // Make sure the role exists
                    Int64 roleId;
                    // A role ID is assigned only if it parses as a number and names an existing
                    // role. Otherwise AssignmentID is left unset.
                    if (Int64.TryParse(dataReader["wflbroleid"].ToString(), out roleId))
                    {
                        if (Role.GetRoles(session.DataSourceName).Find(roleId) != null)
                        {
                            propertyContainer["AssignmentID"] = roleId;
                        }
                    }
                    break;
                
                // OLD_LOAD_BALANCE_NONE
                // OLD_LOAD_BALANCE_QUEUE   *queue is now accessed off WorkItem and not in LB extended properties
                default:
                    break;
            }
        }

        #region Refresh and AutoFeed support

        /// <summary>
        /// Performs Refresh Results logic, especially regarding Queues marked for Auto-Feed.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="fnGetQueue">Callback to extract the current <see cref="IQueue"/>.</param>
        /// <param name="autoFeed">Specifies whether or not to make sure the current/locked <see cref="IWorkItem"/> is
        /// still the 'first' item in the <see cref="IQueue"/> if the <c>Current</c> property is set.</param>
        /// <param name="lockedItem">The <see cref="IWorkItem"/> that was locked.</param>
        /// <param name="reuseLockedItem">Indicates whether the <c>lockedItem</c> is reused in <c>MoveNext()</c>.
        /// </param>
        /// <param name="fnRefresh">Root base class implementation of refresh; which fully reloads the results data.
        /// </param>
        /// <param name="fnGetQuery">Callback to extract the current <see cref="IWorkItemQueryImpl"/>.</param>
        public static void CommonRefresh(ISession session, GetQueueDelegate fnGetQueue, bool autoFeed,
            ref IWorkItem lockedItem, ref bool reuseLockedItem, BaseRefreshDelegate fnRefresh,
            GetQueryDelegate fnGetQuery)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session));
            Guard.VerifyArgumentNotNull(fnGetQueue, nameof (fnGetQueue));
            Guard.VerifyArgumentNotNull(fnRefresh, nameof (fnRefresh));
            Guard.VerifyArgumentNotNull(fnGetQuery, nameof (fnGetQuery));
            Guard.DoNotVerify (lockedItem);
            
            // Reuse is cleared up front, so any path that does not confirm the locked item forces
            // a release and a full reload.
            reuseLockedItem = false;
            
            // Revalidate the locked work item is still in the queue.
            if (autoFeed && (lockedItem != null))
            {
                IQueue queue = fnGetQueue();

                // In case of create work item, LifeCycle preceding queue is null
                ILifeCycle lifeCycle = ServiceProvider.GetRequiredService<ILifeCycleProvider>()
                    .GetLifeCycle(session.DataSourceName, queue.LifeCycleID);
                IQueue currentQueue = lifeCycle?.GetQueueContainingWorkItem(session.DataSourceName, lockedItem);

                // A locked item still in this queue is kept and refreshed in place. In that case
                // the base refresh is skipped, and the next MoveNext returns this item first.
                if (currentQueue != null && currentQueue.ID == queue.ID)
                {
                    reuseLockedItem = true;
                    CommonRefreshAutofeed(
                        session, ref lockedItem, fnGetQuery);
                }
            }

            if (!reuseLockedItem)
            {
                // Release the locked work item so that refresh will pull in the are values, i.e. security.
                CommonReleaseAutoFeedLock(session, ref lockedItem, ref reuseLockedItem);
                
                // Always call the base refresh
                fnRefresh();
            }
        }
        
        private static void CommonRefreshAutofeed(
            ISession session,
            ref IWorkItem lockedItem,
            GetQueryDelegate fnGetQuery)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(lockedItem);
            Guard.DoNotVerify(fnGetQuery);

            IWorkItemQueryImpl theQuery = fnGetQuery();
            if (theQuery == null)
            {
                return;
            }
            // Two clones are used, so the count probe does not change the query that is finally
            // executed.
            IWorkItemQueryImpl query = (IWorkItemQueryImpl) theQuery.Clone();
            IWorkItemQuery testQuery = (IWorkItemQueryImpl)theQuery.Clone();
            testQuery.AddUniqueWorkItemID(lockedItem.ID, lockedItem.ClassID);
            // The query is narrowed to the locked item only when that item still matches it.
            // Otherwise the unrestricted query runs, and lockedItem becomes its first result.
            if (testQuery.ExecuteCount() > 0)
            {
                query.AddUniqueWorkItemID(lockedItem.ID, lockedItem.ClassID);
            }

            using (var results = query.Execute())
            {
                while (results.MoveNext())
                {
                    // Only the first result is taken. If there are no results, lockedItem keeps
                    // its old value.
                    lockedItem = results.Current;
                    break;
                }
            }
        }

        #endregion
    }
}
