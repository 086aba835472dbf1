/*
 * Reads and writes work-item approval records for a named data source: one status row per
 * approver, keyed by content id, class id, content type, approval process, level and user; one row
 * per item and process it belongs to; and the item's approval log entries. Each method checks its
 * arguments with Guard, opens a new DatabaseContext for the data source, and runs one of the
 * class's prepared query fields with positional arguments in the order the trailing comments give.
 * It then wraps each returned schema row in a domain object that carries the data source name and
 * the shared _approvalProviderFacade. Levels -1 and -2 are special level numbers, used for first
 * approvers and for auto-approved users. Sending an item back one level takes two calls in order.
 * First, SendWorkItemToPreviousApprovalLevel_WorkItemApproval moves the item and clears the
 * statuses on the level it leaves. Then SendWorkItemToPreviousApprovalLevel_UpdateApprovers resets
 * the approvers on the target level.
 */
using Meldanix.Common.Core;
using Meldanix.Data;
using Schema = FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Core.WAM;
using Meldanix.Workflow.Core.WAM.Audit;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    partial class ApprovalsDataAccess : DataAccessBase, IApprovalsDataAccess
    {
        #region IApprovalDataAccess Implementations

        //-------------------------------------------------------------------------------
        public void UpdateWorkItemApproverUserStatus(string datasourcename,
                                                     Int64 contentID,
                                                     Int64 classID,
                                                     WorkItemType contentType,
                                                     Int64 approvalprocessid,
                                                     Int64 levelID,
                                                     Int64 userID,
                                                     ApprovalStatusType status)
        {
            // The data source name must not be blank, and the content, process, level and user ids
            // must all be greater than zero. classID goes through DoNotVerify, so any value,
            // including zero, is accepted. Because levelID must be positive, this method cannot
            // record a status on the special levels -1 or -2.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");
            Guard.DoNotVerify(classID);

            // Each call builds its own context from the data source name, and no connection or
            // state is kept on the instance between calls.
            DatabaseContext dbContext = new DatabaseContext(datasourcename);

            // This is an update-then-insert. The statement first tries to change the existing row
            // for this exact key (content, class, type, process, user, level). The status and date
            // come first in the argument list because they are the new values; the key columns
            // follow in the order the query expects. The date comes from the data source's clock,
            // not the local machine's.
            long updateCount = dbContext.Execute(_updateWrkItemApprovalStatus,
                                                 (Int64)status,                                                                                 //approvalstatus
                                                 _approvalProviderFacade.DataSourceProvider.GetDataSource(datasourcename).GetDataSourceTime(),  //approvaldate
                                                 contentID,                //contentid
                                                 classID,                  //classid
                                                 (Int64)contentType,       //wfcontenttype
                                                 approvalprocessid,        //approvalprocnum
                                                 userID,                   //usernum
                                                 levelID);                 //approvallevelnum

            // A count of zero means no row exists yet for this approver on this level, so a new
            // row is inserted with the same values. For example, the first time user 7 acts on
            // level 3, the update changes 0 rows and a row is inserted; a second call then finds
            // that row and updates it.
            if (updateCount == 0)
            {
                // The data source time is fetched again here rather than reused from the update,
                // so the stored date is the time of the insert itself.
                dbContext.Insert(new Schema.workitemapproverstatus1
                {
                    contentnum = contentID,
                    contentclassnum = classID,
                    wfcontenttype = (Int64)contentType,
                    approvalprocnum = approvalprocessid,
                    approvallevelnum = levelID,
                    usernum = userID,
                    approvaldate = _approvalProviderFacade.DataSourceProvider.GetDataSource(datasourcename).GetDataSourceTime(),
                    approvalstatus = (Int64)status
                }, false);
            }
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusListForProcessLevel(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contenttype, Int64 approvalprocessid, Int64 approvallevelid)
        {
            // approvallevelid is deliberately left unchecked. This lets the special negative
            // levels -1 (first approvers) and -2 (auto-approved users) reach the query, which
            // GetWorkItemFirstApprovers and GetAutoApprovedUsers depend on.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");
            Guard.DoNotVerify(approvallevelid);

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            CoreObjectList<IWorkItemApproverStatus> retVal = new CoreObjectList<IWorkItemApproverStatus>();
            // The query returns every approver status row on the given level of the process for
            // this item, whatever the status.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults = _dbContext.Execute(_getAllWorkItemApproverStatusesForProcessLevel,
                                                                                                       contentID,                         //contentid
                                                                                                       classID,                           //classid
                                                                                                       (Int64)contenttype,                //wfcontenttype
                                                                                                       approvalprocessid,                 //approvalprocnum
                                                                                                       approvallevelid);                  //approvallevelnum

            // Each row is wrapped in a WorkItemApproverStatus bound to the data source and facade.
            // If no rows match, the method returns an empty list, never null.
            foreach (var aggregateObj in queryResults)
            {
                Schema.workitemapproverstatus1 workItemApproverStatusSchema = aggregateObj.GetDataObject<Schema.workitemapproverstatus1>();

                retVal.Add(new WorkItemApproverStatus(datasourcename, workItemApproverStatusSchema, _approvalProviderFacade));
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusListForProcessLevel(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contenttype, Int64 approvalprocessid, Int64 approvallevelid, ApprovalStatusType specificstatus)
        {
            // Unlike the overload without a status filter, this one requires a positive level. It
            // therefore cannot be used to filter the special levels -1 and -2 by status.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");
            Guard.VerifyArgumentGreaterThanZero(approvallevelid, "approvallevelid");

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            CoreObjectList<IWorkItemApproverStatus> retVal = new CoreObjectList<IWorkItemApproverStatus>();
            // The status filter is the last argument, after the level. The enum value is passed
            // without the Int64 cast that is applied to the content type.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults = _dbContext.Execute(_getSpecificWorkItemApproverStatusesForProcessLevel,
                                                                                                       contentID,                         //contentid
                                                                                                       classID,                           //classid
                                                                                                       (Int64)contenttype,                //wfcontenttype
                                                                                                       approvalprocessid,                 //approvalprocnum
                                                                                                       approvallevelid,                   //approvallevelnum
                                                                                                       specificstatus);                   //approvalstatus

            foreach (var aggregateObj in queryResults)
            {
                Schema.workitemapproverstatus1 workItemApproverStatusSchema = aggregateObj.GetDataObject<Schema.workitemapproverstatus1>();

                retVal.Add(new WorkItemApproverStatus(datasourcename, workItemApproverStatusSchema, _approvalProviderFacade));
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IWorkItemApproverStatus> GetWorkItemFirstApprovers(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contenttype, Int64 processId)
        {
            // processId must be positive. The level is fixed below, so the caller does not supply
            // one.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(processId, "processId");

            // -1 is the level number under which first approvers are stored for an item in this
            // process.
            const Int64 LEVEL_ID = -1; //first approver workflow (unassigned) level

            // This delegates to the level overload without a status filter, which accepts the
            // negative level because it does not check the level argument.
            return GetWorkItemApproverStatusListForProcessLevel(datasourcename, contentID, classID, contenttype, processId, LEVEL_ID);
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IWorkItemApproverStatus> GetAutoApprovedUsers(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contentType, Int64 processId)
        {
            // The checks match GetWorkItemFirstApprovers; only the fixed level differs.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(processId, "processId");

            // -2 is the level number under which auto-approved users are stored for the item.
            const Int64 LEVEL_ID = -2; //special workflow level that is considered during Pre-Submit

            // This uses the same unfiltered level lookup as for first approvers, so every row on
            // level -2 is returned whatever its status.
            return GetWorkItemApproverStatusListForProcessLevel(datasourcename, contentID, classID, contentType, processId, LEVEL_ID);
        }

        //-------------------------------------------------------------------------------
        public IEnumerable<IWorkItemApproval> GetAllApprovalPendingWorkItemsOfProcess(string datasourcename, Int64 approvalprocessid, ApprovalStatusType status)
        {
            // Because the method uses yield return, none of its code runs until the caller starts
            // enumerating. These guard checks and the query only fire on the first MoveNext, and
            // each new enumeration runs the query again.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            // This is not tied to one item: it returns every work item in the process whose
            // approval row has the given status, cast to Int64 for the query.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults = _dbContext.Execute(_getAllPendingWorkItemsOfProcess, approvalprocessid, (Int64)status);

            foreach (var aggregateObj in queryResults)
            {
                // These rows map to the work-item approval schema, not the per-approver status
                // schema used by the other readers.
                Schema.workitemapproval1 workItemApprovalSchema = aggregateObj.GetDataObject<Schema.workitemapproval1>();

                // Each approval is yielded as soon as its row is read, so the caller can stop
                // early without materialising the rest.
                yield return new WorkItemApproval(datasourcename, workItemApprovalSchema, _approvalProviderFacade);
            }
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusListForProcess(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contenttype, Int64 approvalprocessid)
        {
            // No level argument is taken, so the result covers every level of the process for this
            // item, including the special negative levels.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            CoreObjectList<IWorkItemApproverStatus> retVal = new CoreObjectList<IWorkItemApproverStatus>();
            // The arguments are content, class, type and process only; rows for every level and
            // every user come back.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults = _dbContext.Execute(_getAllWorkItemApproverStatusesForProcess,
                                                                                                       contentID,                 //contentid
                                                                                                       classID,                   //classid
                                                                                                       (Int64)contenttype,        //wfcontenttype
                                                                                                       approvalprocessid);        //approvalprocnum

            // Rows are wrapped one by one into the returned list; no matches gives an empty list.
            foreach (var aggregateObj in queryResults)
            {
                Schema.workitemapproverstatus1 workItemApproverStatusSchema = aggregateObj.GetDataObject<Schema.workitemapproverstatus1>();

                retVal.Add(new WorkItemApproverStatus(datasourcename, workItemApproverStatusSchema, _approvalProviderFacade));
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IWorkItemApproverStatus> GetApprovedWorkItemApproverStatusListForProcess(string datasourcename,
                                                                                                        long contentID,
                                                                                                        long classID,
                                                                                                        WorkItemType contenttype,
                                                                                                        long approvalprocessid,
                                                                                                        IEnumerable<long> userIDs)
        {
            // userIDs must not be null, but it may be empty; the empty case is handled below.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");
            Guard.VerifyArgumentNotNull(userIDs);

            CoreObjectList<IWorkItemApproverStatus> retVal = new CoreObjectList<IWorkItemApproverStatus>();

            // An empty user set returns an empty list at once, so no query is built with an empty
            // IN list and no database call is made.
            if (!userIDs.HasItems())
            {
                return retVal;
            }

            DatabaseContext dbContext = new DatabaseContext(datasourcename);

            // The user ids are passed as an InClauseList, so the query matches the usernum column
            // against the whole set at once. Which status counts as approved is decided inside the
            // query, not here.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults =
                 dbContext.Execute(_getAllApprovedWorkItemStatusesForProcess,
                                   contentID,                      // contentid
                                   classID,                        // classid
                                   (Int64)contenttype,             // wfcontenttype
                                   approvalprocessid,              // approvalprocnum
                                   new InClauseList(userIDs));     // usernum

            // One status object is added per returned row. A user with rows on several levels can
            // therefore appear more than once.
            foreach (Meldanix.Data.StaticQuery.AggregateDataObject aggregateObj in queryResults)
            {
                Schema.workitemapproverstatus1 workItemApproverStatusSchema = aggregateObj.GetDataObject<Schema.workitemapproverstatus1>();
                retVal.Add(new WorkItemApproverStatus(datasourcename, workItemApproverStatusSchema, _approvalProviderFacade));
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusListForProcess(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contenttype, Int64 approvalprocessid, ApprovalStatusType specificstatus)
        {
            // This is the same lookup as the unfiltered process-wide overload, with the status as
            // an extra final argument to the query.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            CoreObjectList<IWorkItemApproverStatus> retVal = new CoreObjectList<IWorkItemApproverStatus>();
            // The status filter is passed as the enum value after the process id, matching the
            // query's parameter order.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults = _dbContext.Execute(_getSpecificWorkItemApproverStatusesForProcess,
                                                                                                       contentID,                      //contentid
                                                                                                       classID,                        //classid
                                                                                                       (Int64)contenttype,             //wfcontenttype
                                                                                                       approvalprocessid,              //approvalprocnum
                                                                                                       specificstatus);                //approvalstatus

            // Each matching row becomes a WorkItemApproverStatus; an empty result gives an empty
            // list.
            foreach (var aggregateObj in queryResults)
            {
                Schema.workitemapproverstatus1 workItemApproverStatusSchema = aggregateObj.GetDataObject<Schema.workitemapproverstatus1>();

                retVal.Add(new WorkItemApproverStatus(datasourcename, workItemApproverStatusSchema, _approvalProviderFacade));
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IWorkItemApproverStatus> GetWorkItemApproverStatusForProcessUser(string datasourcename,
                                                                                                Int64 contentID,
                                                                                                Int64 classID,
                                                                                                WorkItemType contenttype,
                                                                                                Int64 approvalprocessid,
                                                                                                Int64 userid)
        {
            // userid must be positive. The result is a list because one user can hold status rows
            // on several levels of the same process.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");
            Guard.VerifyArgumentGreaterThanZero(userid, "userid");

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            CoreObjectList<IWorkItemApproverStatus> retVal = new CoreObjectList<IWorkItemApproverStatus>();
            // The user id is the final argument and no level is given, so the result covers every
            // level on which this user has a row.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults = _dbContext.Execute(_getWorkItemApproverStatusForProcessUser,
                                                                                                       contentID,                //contentid
                                                                                                       classID,                  //classid
                                                                                                       (Int64)contenttype,       //wfcontenttype
                                                                                                       approvalprocessid,        //approvalprocnum
                                                                                                       userid);                  //userid

            // Each of the user's rows, one per level they appear on, is wrapped and added to the
            // list.
            foreach (var aggregateObj in queryResults)
            {
                Schema.workitemapproverstatus1 workItemApproverStatusSchema = aggregateObj.GetDataObject<Schema.workitemapproverstatus1>();

                retVal.Add(new WorkItemApproverStatus(datasourcename, workItemApproverStatusSchema, _approvalProviderFacade));
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------
        public IWorkItemApproverStatus GetWorkItemApproverStatusForProcessUserOnLevel(string datasourcename,
                                                                                      Int64 contentID,
                                                                                      Int64 classID,
                                                                                      WorkItemType contenttype,
                                                                                      Int64 approvalprocessid,
                                                                                      Int64 levelID,
                                                                                      Int64 userid)
        {
            // Both the level and the user must be positive here, so the special negative levels
            // cannot be looked up through this method.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");
            Guard.VerifyArgumentGreaterThanZero(userid, "userid");

            DatabaseContext dbContext = new DatabaseContext(datasourcename);

            // Only the first returned row is used. The null-conditional ?. turns an empty result
            // into a null schema object instead of throwing.
            Schema.workitemapproverstatus1 workItemApproverStatusSchema =
                dbContext.Execute(_getWorkItemApproverStatusForProcessUserLevel,
                                  contentID,                    //contentid
                                  classID,                      //classid
                                  (Int64)contenttype,           //wfcontenttype
                                  approvalprocessid,            //approvalprocnum
                                  levelID,                      //approvallevelnum
                                  userid).FirstOrDefault()?.GetDataObject<Schema.workitemapproverstatus1>();

            // No row for this user on this level of the process returns null, not an empty object,
            // so callers must check for null.
            if (workItemApproverStatusSchema == null)
            {
                return null;
            }

            // The single row found is wrapped with the data source name and shared facade.
            return new WorkItemApproverStatus(datasourcename, workItemApproverStatusSchema, _approvalProviderFacade);
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IApprovalProcess> GetAllApprovalProcessesForWorkItemType(string datasourcename, Int64 itemtypeid, WorkItemType contenttype)
        {
            // The lookup is by item type, not by a specific item, and itemtypeid is not checked,
            // so zero or negative values reach the query.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.DoNotVerify(itemtypeid);

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            CoreObjectList<IApprovalProcess> retVal = new CoreObjectList<IApprovalProcess>();
            // The item type id and the content type cast to Int64 are the only two query
            // arguments.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults = _dbContext.Execute(_getApprovalProcessesForWorkItemType,
                                                                                                       itemtypeid,                  //itemtypeno
                                                                                                       (Int64)contenttype);         //wfcontenttype

            // Each row maps to the approval process schema and is wrapped as an ApprovalProcess.
            foreach (var aggregateObj in queryResults)
            {
                Schema.approvalprocess approvalProcessSchema = aggregateObj.GetDataObject<Schema.approvalprocess>();

                retVal.Add(new ApprovalProcess(datasourcename, approvalProcessSchema, _approvalProviderFacade));
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IApprovalProcess> GetWorkItemProcesses(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contentType)
        {
            // contentID must be positive; classID is accepted as-is.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            CoreObjectList<IApprovalProcess> retVal = new CoreObjectList<IApprovalProcess>();
            // The query returns the approval processes that this particular item is linked to, not
            // every process configured for its type.
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> queryResults = _dbContext.Execute(_getApprovalProcessesForWorkItem,
                                                                                                       contentID,                 //contentid
                                                                                                       classID,                   //classid
                                                                                                       (Int64)contentType);       //wfcontenttype

            // One ApprovalProcess is created per returned row; an item in no process yields an
            // empty list.
            foreach (var aggregateObj in queryResults)
            {
                Schema.approvalprocess approvalProcessSchema = aggregateObj.GetDataObject<Schema.approvalprocess>();

                retVal.Add(new ApprovalProcess(datasourcename, approvalProcessSchema, _approvalProviderFacade));
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------
        public bool RemoveItemFromApprovalProcess(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contentType, Int64 approvalprocessid)
        {
            // All arguments except classID are checked before anything is deleted.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);

            // All approver status rows for the item in this process are deleted first, across
            // every level including the special negative ones. The count from this delete is
            // ignored.
            _dbContext.Execute(_deleteItemApprovalStatus,
                               contentID,                   //contentid
                               classID,                     //classid
                               (Int64)contentType,          //wfcontenttype
                               approvalprocessid);          //approvalprocnum

            // The item's membership row for the process is deleted next. Doing the status delete
            // first means no approver rows are left pointing at a process the item has been
            // removed from.
            long deleteCount = _dbContext.Execute(_deleteItemFromApprProcess,
                                                  contentID,                   //contentid
                                                  classID,                     //classid
                                                  (Int64)contentType,          //wfcontenttype
                                                  approvalprocessid);          //approvalprocnum

            // The result reflects only the membership delete. For example, if status rows existed
            // but the membership row did not, the status rows are still removed and false is
            // returned.
            return (deleteCount > 0);
        }

        //-------------------------------------------------------------------------------
        public bool RemoveCurrentWorkItemApproversFromApprovalProcess(string datasourcename,
                                                                      Int64 contentID,
                                                                      Int64 classID,
                                                                      WorkItemType contentType,
                                                                      Int64 approvalprocessid,
                                                                      Int64 approvallevelid)
        {
            // The level must be positive, so this method clears a normal approval level, never the
            // special negative ones.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");
            Guard.VerifyArgumentGreaterThanZero(approvallevelid, "approvallevelid");

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);

            // This deletes every approver status row on one level of the process for the item. The
            // item's membership row and other levels are left alone.
            long deleteCount = _dbContext.Execute(_deleteItemApprovalStatusOnLevel,
                                                  contentID,                   //contentid
                                                  classID,                     //classid
                                                  (Int64)contentType,          //wfcontenttype
                                                  approvalprocessid,           //approvalprocnum
                                                  approvallevelid);            //approvallevelnum

            // True means at least one approver row was removed; false means the level had none.
            return (deleteCount > 0);
        }

        //-------------------------------------------------------------------------------
        public bool IsItemInAnyApprovalProcess(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contentType)
        {
            // There is no process argument; the check spans every approval process.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);

            // The query takes only content, class and type, so any membership row for the item
            // matches.
            var result = _dbContext.Execute(_isWorkItemInAnyApprovalProcessQuery,
                                            contentID,                   //contentid
                                            classID,                     //classid
                                            (Int64)contentType);         //wfcontenttype

            // Any returned row makes the result true; an empty result means the item is in no
            // approval process.
            return result.HasItems();
        }

        //-------------------------------------------------------------------------------
        public IWorkItemApproval GetWorkItemApprovalForApprovalProcessId(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contentType, Int64 approvalprocessid)
        {
            // The item and process ids must be positive before the lookup runs.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");

            DatabaseContext _dbContext = new DatabaseContext(datasourcename);
            // Only the first matching row is read. ?. yields null when the item has no approval
            // row in this process.
            Schema.workitemapproval1 workItemApprovalSchema = _dbContext.Execute(_getWorkItemApprovalForApprovalProcessQuery,
                                                                                 contentID,                 //contentid
                                                                                 classID,                   //classid
                                                                                 (Int64)contentType,        //wfcontenttype
                                                                                 approvalprocessid).FirstOrDefault()?.GetDataObject<Schema.workitemapproval1>();

            // A missing row returns null to the caller rather than throwing.
            if (workItemApprovalSchema != null)
            {
                return new WorkItemApproval(datasourcename, workItemApprovalSchema, _approvalProviderFacade);
            }

            return null;
        }

        //-------------------------------------------------------------------------------
        public ICoreObjectList<IApprovalLogEntry> GetWorkItemLogEntries(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contentType, Int64 processID)
        {
            // processID must be positive, so log entries are always read for one process at a
            // time.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");

            DatabaseContext dbContext = new DatabaseContext(datasourcename);
            CoreObjectList<IApprovalLogEntry> logEntries = new CoreObjectList<IApprovalLogEntry>();

            // Arguments go in the same order the other item queries use: content, class, type,
            // then process.
            var queryResults = dbContext.Execute(_getWorkItemLogEntriesQuery,
                                                 contentID,
                                                 classID,
                                                 (Int64)contentType,
                                                 processID);

            foreach (Meldanix.Data.StaticQuery.AggregateDataObject queryResult in queryResults)
            {
                // Log rows use their own schema type. ApprovalLogEntry is built from the data
                // source name and row only, without the facade that the other wrappers receive.
                Schema.workitemapprovallog1 approvalLogEntrySchema = queryResult.GetDataObject<Schema.workitemapprovallog1>();
                IApprovalLogEntry approvalProcessLogEntry = new ApprovalLogEntry(datasourcename, approvalLogEntrySchema);

                logEntries.Add(approvalProcessLogEntry);
            }

            return logEntries;
        }

        //-------------------------------------------------------------------------------
        public IEnumerable<long> GetApprovalProcessesForWorkItemFromAuditLog(string datasourcename,
                                                                             Int64 contentID,
                                                                             Int64 classID,
                                                                             WorkItemType contentType)
        {
            // The approval log has no event type or begin/end markers to scan; the process
            // numbers it records for the item are read as GetProcessesForWorkItemFromAuditLog
            // reads them (distinct, lazily, with the same argument checks).
            return ((IApprovalsDataAccess)this).GetProcessesForWorkItemFromAuditLog(datasourcename, contentID, classID, contentType);
        }

        //-------------------------------------------------------------------------------
        public bool SendWorkItemToPreviousApprovalLevel_WorkItemApproval(string datasourcename,
                                                                         Int64 contentID,
                                                                         Int64 classID,
                                                                         WorkItemType contentType,
                                                                         Int64 processID,
                                                                         Int64 fromLevelID,
                                                                         Int64 toLevelID)
        {
            // Both level ids must be positive, so an item cannot be sent to or from the special
            // negative levels through this method.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(fromLevelID, "fromLevelID");
            Guard.VerifyArgumentGreaterThanZero(toLevelID, "toLevelID");

            DatabaseContext dbContext = new DatabaseContext(datasourcename);

            // The item's current level is changed from fromLevelID to toLevelID. toLevelID comes
            // first because it is the new value; fromLevelID comes last as part of the match. If
            // the item is not currently on fromLevelID, no row matches.
            long updateCount = dbContext.Execute(_updateWrkItemApprovalLevel,
                                                 toLevelID,                //approvallevelnum
                                                 contentID,                //contentid
                                                 classID,                  //classid
                                                 (Int64)contentType,       //wfcontenttype
                                                 processID,                //approvalprocnum
                                                 fromLevelID);             //Only clear this one. We don't need to clear first approvers because we're going bacK UP

            // A zero count means the item was not on fromLevelID in this process. The method
            // returns false and leaves the approver statuses untouched.
            if (updateCount == 0)
            {
                return false;
            }

            // Only after the level has moved are the approver statuses on the level being left
            // deleted. Statuses on toLevelID are kept so that
            // SendWorkItemToPreviousApprovalLevel_UpdateApprovers can reset them.
            long deleteCount = dbContext.Execute(_deleteItemApprovalStatusOnLevel,
                                                 contentID,                //contentid
                                                 classID,                  //classid
                                                 (Int64)contentType,       //wfcontenttype
                                                 processID,                //approvalprocnum
                                                 fromLevelID);             //approvallevelnum

            // The result depends only on this delete. If the level moved but fromLevelID had no
            // approver rows, the method returns false even though the item's level did change.
            return (deleteCount > 0);
        }


        //-------------------------------------------------------------------------------
        public void SendWorkItemToPreviousApprovalLevel_UpdateApprovers(string datasourcename,
                                                                        Int64 contentID,
                                                                        Int64 classID,
                                                                        WorkItemType contentType,
                                                                        Int64 processID,
                                                                        Int64 toLevelID,
                                                                        Int64 usernum)
        {
            // Reset one approver on the target level after the item has been moved back by
            // SendWorkItemToPreviousApprovalLevel_WorkItemApproval.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(toLevelID, "toLevelID");
            Guard.VerifyArgumentGreaterThanZero(usernum, "usernum");

            const long STATUS = 1; //Some people might think this should be 'pending' (0). But if they do, the item will be invisible yet still pending an action they have
            DatabaseContext dbContext = new DatabaseContext(datasourcename);

            // The approver row for usernum on toLevelID gets status 1 and a fresh data source
            // time. Unlike UpdateWorkItemApproverUserStatus, there is no insert fallback, so
            // nothing changes if the row does not exist, and the update count is ignored.
            dbContext.Execute(_updateWrkItemApproversPrevLevel,
                              STATUS,                                                    //approvalstatus  
                              _approvalProviderFacade.DataSourceProvider.GetDataSource(datasourcename).GetDataSourceTime(),
                              contentID,                //contentid
                              classID,                  //classid
                              (Int64)contentType,       //wfcontenttype
                              processID,                //approvalprocnum
                              toLevelID,                //approvallevelnum
                              usernum);                 //usernum
        }


        //-------------------------------------------------------------------------------
        public void SendWorkItemToPreviousApprovalLevel_UpdateApprovers(string datasourcename,
                                                                        Int64 contentID,
                                                                        Int64 classID,
                                                                        WorkItemType contentType,
                                                                        Int64 processID,
                                                                        Int64 toLevelID,
                                                                        Int64 usernum, //original approver, who is being replaced by hi sdelegate
                                                                        Int64 delegatenum)
        {
            // This overload also requires a positive delegate id. The row is still located by the
            // original approver's usernum.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(toLevelID, "toLevelID");
            Guard.VerifyArgumentGreaterThanZero(usernum, "usernum");
            Guard.VerifyArgumentGreaterThanZero(delegatenum, "delegatenum");

            const long STATUS = 1; //Some people might think this should be 'pending' (0). But if they do, the item will be invisible yet still pending an action they have
            DatabaseContext dbContext = new DatabaseContext(datasourcename);

            // delegatenum is the first argument because the query writes it onto the original
            // approver's row, along with status 1 and the current data source time. The key
            // columns, ending with usernum, come after. The update count is not returned.
            dbContext.Execute(_updateWrkItemApproversPrevLevelDelegate,
                              delegatenum,                                               //delegatenum
                              STATUS,                                                    //approvalstatus   
                              _approvalProviderFacade.DataSourceProvider.GetDataSource(datasourcename).GetDataSourceTime(), //approvaldate    
                              contentID,                //contentid
                              classID,                  //classid
                              (Int64)contentType,       //wfcontenttype
                              processID,                //approvalprocnum
                              toLevelID,                //approvallevelnum
                              usernum);                 //usernum

        }

        //-------------------------------------------------------------------------------
        public void DeleteWorkItemFirstApprovers(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contentType, Int64 processID)
        {
            // These are the same checks as GetWorkItemFirstApprovers, which reads what this method
            // deletes.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");

            DatabaseContext dbContext = new DatabaseContext(datasourcename);

            // processID comes first in this query's argument order, unlike most queries in this
            // file where it follows the content type. The order must stay as the query defines it.
            dbContext.Execute(_deleteItemFirstApproversOnLevel,
                              processID,                //approvalprocnum
                              contentID,                //contentid
                              classID,                  //classid
                              (Int64)contentType);      //wfcontenttype
        }

        //-------------------------------------------------------------------------------
        public void DeleteWorkItemAutoApprovedUsers(string datasourcename, Int64 contentID, Int64 classID, WorkItemType contentType, Int64 processID)
        {
            // These are the same checks as GetAutoApprovedUsers, the reader for these rows.
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");

            DatabaseContext dbContext = new DatabaseContext(datasourcename);

            // As with the first-approver delete, processID is the first argument here. The number
            // of rows deleted is ignored and nothing is returned.
            dbContext.Execute(_deleteItemAutoApproversOnLevel,
                              processID,                //approvalprocnum
                              contentID,                //contentid
                              classID,                  //classid
                              (Int64)contentType);      //wfcontenttype
        }
        #endregion
    }
}
