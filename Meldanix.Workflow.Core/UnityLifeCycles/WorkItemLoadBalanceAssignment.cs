/*
 * Holds one assignment record that ties a work item in a queue to a load-balance member: a user, a
 * user group or a role. The constructors fill that record from a queue and work item, from raw ids
 * or from a UnityWorkItem, or they take an existing record as it is. Setting QueueID looks the
 * queue up so the lifecycle id stays consistent. Save then inserts or updates the record through
 * GenericWFDataAccess. The static Delete and GetAssignmentName work from ids alone, with no
 * instance.
 */
using Meldanix.ChangeControl.Shared;
using Meldanix.Common.Core;
using Meldanix.Core;
using FenteLor;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
	/// <summary>
	/// All state lives in base.dataObject. The properties read or write its columns in memory, and
	/// Save is the member here that writes the record to storage.
	/// </summary>
	internal class WorkItemLoadBalanceAssignment : CoreDataObjectContainerSessionBased<workitemlcxassignment>, IWorkItemLoadBalanceAssignment
	{
		/// <summary>
		/// Only the queue provider is set here, so QueueID can still be assigned afterwards. Every
		/// other column keeps whatever the base class starts it with.
		/// </summary>
		public WorkItemLoadBalanceAssignment()
		{
			this._queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
		}

		/// <summary>
		/// The chained arguments read queue and content before this body runs. The lifecycle, queue
		/// id and member type come from the queue, while the content id, class and type come from
		/// the work item.
		/// </summary>
		public WorkItemLoadBalanceAssignment(Meldanix.Core.Session session, IQueue queue, IWorkItem content, long assignmentid) : this(session, queue.LifeCycleID, queue.ID, content.ID, content.ClassID, content.WorkItemType, assignmentid, queue.LoadBalanceMemberType)
		{
			Guard.DoNotVerify<Meldanix.Core.Session>(session);
			Guard.DoNotVerify<IQueue>(queue);
			Guard.DoNotVerify<IWorkItem>(content);
			Guard.DoNotVerify<long>(assignmentid);
		}

		/// <summary>
		/// Every column is written directly and flags starts at 0. Unlike the QueueID setter,
		/// nothing here looks up the queue or checks that lifecycleid belongs to it.
		/// </summary>
		public WorkItemLoadBalanceAssignment(Meldanix.Core.Session session, long lifecycleid, long queueid, long contentid, long classid, WorkItemType contenttype, long assignmentid, LoadBalanceMemberType assignmenttype)
		{
			Guard.DoNotVerify<Meldanix.Core.Session>(session);
			Guard.DoNotVerify<long>(lifecycleid);
			Guard.DoNotVerify<long>(queueid);
			Guard.DoNotVerify<long>(contentid);
			Guard.DoNotVerify<long>(classid);
			Guard.DoNotVerify<long>(assignmentid);
			this._queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
			base.Session = session;
			base.dataObject.lcnum = lifecycleid;
			base.dataObject.statenum = queueid;
			base.dataObject.contentnum = contentid;
			base.dataObject.contentclassnum = classid;
			base.dataObject.wfcontenttype = (long)contenttype;
			base.dataObject.assignmentnum = assignmentid;
			base.dataObject.assignmenttype = (long)assignmenttype;
			base.dataObject.flags = 0L;
		}

		/// <summary>
		/// The member type is read from workitemqueuedata.Queue. The work item is kept in _workItem
		/// only after the chained constructor has filled the record.
		/// </summary>
		public WorkItemLoadBalanceAssignment(Meldanix.Core.Session session, UnityWorkItem workitemqueuedata, long assignmentid) : this(session, workitemqueuedata.LifeCycleID, workitemqueuedata.QueueID, workitemqueuedata.WorkItemID, workitemqueuedata.WorkItemClassID, workitemqueuedata.WorkItemType, assignmentid, workitemqueuedata.Queue.LoadBalanceMemberType)
		{
			Guard.DoNotVerify<Meldanix.Core.Session>(session);
			Guard.DoNotVerify<UnityWorkItem>(workitemqueuedata);
			Guard.DoNotVerify<long>(assignmentid);
			this._workItem = workitemqueuedata;
		}

		/// <summary>
		/// Wraps an existing record as is. Like the other constructors this one resolves the
		/// queue provider that QueueID's setter uses.
		/// </summary>
		public WorkItemLoadBalanceAssignment(Meldanix.Core.Session session, global::FenteLor.workitemlcxassignment dbo)
		{
			Guard.DoNotVerify<Meldanix.Core.Session>(session);
			Guard.VerifyArgumentNotNull<global::FenteLor.workitemlcxassignment>(dbo, null, null, new object[0]);
			this._queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
			base.Session = session;
			base.dataObject = dbo;
		}

		public long LifeCycleID
		{
			get
			{
				return base.dataObject.lcnum;
			}
		}

		public long QueueID
		{
			get
			{
				return base.dataObject.statenum;
			}
			// statenum is assigned before the lookup. If the queue is not found, the exception
			// leaves the record with the new queue id and the previous lifecycle id.
			set
			{
				base.dataObject.statenum = value;
				IQueue queue = this._queueProvider.GetQueue(base.Session.DataSourceName, base.dataObject.statenum);
				if (queue == null)
				{
					throw new InvalidOperationException(string.Format("Queue {0} not found", base.dataObject.statenum));
				}
				// The lifecycle id is taken from the queue so that the pair stays matched. The
				// cached work item is dropped because it was built for the earlier queue.
				base.dataObject.lcnum = queue.LifeCycleID;
				this._workItem = null;
			}
		}

		public long ContentID
		{
			get
			{
				return base.dataObject.contentnum;
			}
		}

		public long ClassID
		{
			get
			{
				return base.dataObject.contentclassnum;
			}
		}

		public WorkItemType ContentType
		{
			get
			{
				return (WorkItemType)base.dataObject.wfcontenttype;
			}
		}

		public long AssignmentID
		{
			get
			{
				return base.dataObject.assignmentnum;
			}
		}

		public LoadBalanceMemberType AssignmentType
		{
			get
			{
				return (LoadBalanceMemberType)base.dataObject.assignmenttype;
			}
		}

		/// <summary>
		/// The name is resolved again on each read through GetAssignmentName. It is an empty string
		/// when the member cannot be found.
		/// </summary>
		public string AssignmentName
		{
			get
			{
				return WorkItemLoadBalanceAssignment.GetAssignmentName(base.Session, this.AssignmentType, this.AssignmentID);
			}
		}

		/// <summary>
		/// The three write-only setters store a literal type code together with the id, and
		/// AssignmentType casts that code back. For example, setting RoleID = 42 stores
		/// assignmenttype 3 and assignmentnum 42.
		/// </summary>
		public long UserID
		{
			set
			{
				base.dataObject.assignmenttype = 1L;
				base.dataObject.assignmentnum = value;
			}
		}

		public long UserGroupID
		{
			set
			{
				base.dataObject.assignmenttype = 2L;
				base.dataObject.assignmentnum = value;
			}
		}

		public long RoleID
		{
			set
			{
				base.dataObject.assignmenttype = 3L;
				base.dataObject.assignmentnum = value;
			}
		}

		/// <summary>
		/// The row is matched by the work item's id, class, type and queue, together with
		/// assignmentid and the queue's member type.
		/// </summary>
		public static void Delete(global::Meldanix.ISession session, IUnityWorkItem workitem, long assignmentid)
		{
			Guard.VerifyArgumentNotNull<global::Meldanix.ISession>(session, "session", null, new object[0]);
			Guard.VerifyArgumentNotNull<IUnityWorkItem>(workitem, "workitem", null, new object[0]);
			Guard.DoNotVerify<long>(assignmentid);
			GenericWFDataAccess genericWFDataAccess = new GenericWFDataAccess(session);
			genericWFDataAccess.RemoveSpecificLoadBalanceAssignmentForWorkItemInGenericQueue(workitem.WorkItemID, workitem.WorkItemClassID, workitem.WorkItemType, workitem.QueueID, assignmentid, workitem.Queue.LoadBalanceMemberType);
		}

		/// <summary>
		/// Users and groups come from cached lists for the session's data source, and roles come
		/// from Role.FromID. An unmatched member type, or an id that is not found, returns
		/// string.Empty.
		/// </summary>
		public static string GetAssignmentName(Meldanix.Core.Session session, LoadBalanceMemberType membertype, long memberid)
		{
			Guard.DoNotVerify<Meldanix.Core.Session>(session);
			Guard.DoNotVerify<long>(memberid);
			string result = string.Empty;
			switch (membertype)
			{
			case LoadBalanceMemberType.User:
			{
				UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(memberid);
				if (userInfo != null)
				{
					result = userInfo.Name;
				}
				break;
			}
			case LoadBalanceMemberType.UserGroup:
			{
				UserGroupInfo userGroupInfo = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(session.DataSourceName).Find(memberid);
				if (userGroupInfo != null)
				{
					result = userGroupInfo.Name;
				}
				break;
			}
			case LoadBalanceMemberType.Role:
			{
				IRole role = Role.FromID(session.DataSourceName, memberid);
				if (role != null)
				{
					result = role.Name;
				}
				break;
			}
			}
			return result;
		}

		internal bool Save(bool newitem)
		{
			GenericWFDataAccess genericWFDataAccess = new GenericWFDataAccess(base.Session);
			// For a new item, success is Insert's result. For an existing item, success means
			// Update reported more than zero rows.
			bool flag = newitem ? genericWFDataAccess.Insert<workitemlcxassignment>(base.dataObject) : (genericWFDataAccess.Update<workitemlcxassignment>(base.dataObject) > 0L);
			// A failure is only traced at Information level and returned as false. Nothing is
			// thrown.
			if (!flag)
			{
				WorkflowTrace.GetWorkflowTrace(base.Session).Write(WorkflowTraceLevel.Information, "Failed to {0} Assignment for Item Id {1} Type {2} Class {3} in Queue {4}", new object[]
				{
					newitem ? "Insert" : "Update",
					this.ContentID,
					this.ContentType,
					this.ClassID,
					this.QueueID
				});
			}
			return flag;
		}

		public override string ToString()
		{
			return string.Format("Type {0} id {1} Class {2} LC {3} Queue {4} Assign {5} {6}", new object[]
			{
				this.ContentType,
				this.ContentID,
				this.ClassID,
				this.LifeCycleID,
				this.QueueID,
				this.AssignmentID,
				this.AssignmentType
			});
		}

		private readonly IQueueProvider _queueProvider;

		/// <summary>
		/// This is set only by the UnityWorkItem constructor and cleared when QueueID changes.
		/// </summary>
		private UnityWorkItem _workItem;
	}
}
