using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using FenteLor;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Core.Transactions;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using TraceLevel = Meldanix.Logging.Legacy.TraceLevel;

namespace Meldanix.Workflow.Core.History
{
    /// <summary>
    /// Represents a single workflow transaction log entry.
    /// </summary>
    [VirtualColumn(VirtualFields.WFMESSAGE, DataType.eVarchar, 250, "Message")]
    public class TransactionLogItem : CoreDataObjectContainerDataSourceBased<wftransactionlog>,
      ITransactionLogItem
    {
      private readonly ILifeCycleProvider _lifeCycleProvider;
      private readonly ILifeCycleService _lifeCycleService;
      private string _displayName;
      private string _message;

      #region Properties

      /// <summary>
      /// The ID in the DB for this item
      /// </summary>
      public long ID
      {
        get { return dataObject.wftransactionnum; }
      }

      /// <summary>
      /// Unique identifier for the life-cycle.
      /// </summary>
      public long LifeCycleID
      {
        get { return dataObject.lcnum; }
      }

      /// <summary>
      /// Unique identifier for the object queue.
      /// </summary>
      public long QueueID
      {
        get { return dataObject.statenum; }
      }

      /// <summary>
      /// Unique identifier for the object content.
      /// </summary>
      public long ContentID
      {
        get { return dataObject.itemnum; }
      }

      /// <summary>
      /// Type of object
      /// </summary>
      public WorkItemType ContentType
      {
        get { return (WorkItemType) dataObject.wfcontenttype; }
      }

      /// <summary>
      /// User ID from the DB
      /// </summary>
      public long UserID
      {
        get { return dataObject.usernum; }
      }

      /// <summary>
      /// User object registered with the DataSource that created the transaction log item.
      /// </summary>
      /// <remarks>
      /// If the user cannot be found returns null 
      /// </remarks>
      public User User
      {
        get { return User.GetUsers(DataSourceName).Find(dataObject.usernum); }
      }

      /// <summary>
      /// User name for the transaction log entry.
      /// </summary>
      public String DisplayName
      {
        get
        {
          // The name is looked up only while the cached value is null or empty, so a user with no
          // cached info is looked up again on every read, because the empty string stored below
          // does not stop the next lookup.
          if (string.IsNullOrEmpty(_displayName))
          {
            UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName).Find(UserID);
            if (userInfo != null)
            {
              DisplayName = userInfo.DisplayName;
            }
            else
            {
              DisplayName = string.Empty;
            }
          }
          return _displayName;
        }
        set { _displayName = value; }
      }

      /// <summary>
      /// Datetime of event as recorded at the DB server
      /// </summary>
      public DateTime LogDate
      {
        get { return dataObject.logdate; }
      }

      /// <summary>
      /// Type of object this transaction log entry is for.
      /// </summary>
      public ObjectType ObjectType
      {
        get { return (ObjectType) dataObject.objecttype; }
      }

      /// <summary>
      /// Name of the object type.  The localized name of the object type of this entry.
      /// </summary>
      public string ObjectTypeName
      {
        get { return TransactionLog.GetObjectTypeName(ObjectType); }
      }

      /// <summary>
      /// ID of the item on which the transaction was performed
      /// </summary>
      public long ObjectID
      {
        get { return dataObject.objectnum; }
      }

      /// <summary>
      /// The transaction log message.
      /// </summary>
      /// <remarks>
      /// For load balancing transaction log entries, retrives a generated message for the entry from some preset message constants.
      /// For all other log entries, returns the message supplied when the item was created.
      /// </remarks>
      public string Message
      {
        get
        {
          string message = String.Empty;
          // A load-balancing entry always takes its text from the flags, even when that text is
          // empty, and the stored message is used only for the other object types.
          if (!GetLogMessage(out message))
          {
            // A null stored message leaves the result as an empty string, so this property never
            // returns null.
            if (_message != null)
            {
              message = _message;
            }
          }
          return message;
        }
        private set { _message = value; }
      }

      /// <summary>
      /// Life Cycle for the the item being changed (might be null for some entries)
      /// If no LifeCycleID, returns null
      /// </summary>
      public ILifeCycle LifeCycle
      {
        get
        {
          if (dataObject.lcnum > 0)
          {
            return _lifeCycleProvider.GetLifeCycle(DataSourceName, dataObject.lcnum);
          }
          return null;
        }
      }

      /// <summary>
      /// Name of life cycle on which the transaction was performed.
      /// If the lifecycle is deleted after the transaction this provides the lifecycle name before deletion.
      /// If the lifecycle was deleted the name returned will have " (deleted)" appended to it.
      /// </summary>
      /// <remarks>
      /// If no LifeCycleID, returns a localized "none".
      /// </remarks>
      public string LifeCycleName
      {
        get
        {
          ILifeCycle lifeCycle = LifeCycle;
          if (lifeCycle != null)
          {
            return lifeCycle.NameLocalized;
          }
          // An entry with no life cycle gets "none", and a positive ID that no longer resolves
          // falls through to the name kept for deleted life cycles.
          if (dataObject.lcnum <= 0)
          {
            return Strings.GetString("STR_RC_WVC_NONE_ANGLE");
          }
          string name = _lifeCycleService.GetNameForDeletedLifeCycle(DataSourceName, dataObject.lcnum);
          // No recorded name means the ID never matched a life cycle, which is reported as invalid
          // rather than deleted.
          if (StringUtils.IsNullOrEmpty(name))
          {
            return Strings.GetString("STR_RC_INVALIDLIFECYCLE");
          }
          // A deleted life cycle is shown as its old name with the localized "deleted" word in
          // brackets.
          return String.Format("{0} ({1})", name, Strings.GetString("STR_RC_DELETED"));
        }
      }

      /// <summary>
      /// Queue for the the item being changed (might be null for some entries)
      /// </summary>
      /// <remarks>
      /// If no StatusID, or an invalid StatusID returns null
      /// </remarks>
      public IQueue Queue
      {
        get { return ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(DataSourceName, dataObject.statenum); }
      }

      /// <summary>
      /// Name of queue on which the transaction was performed.
      /// If the queue is deleted after the transaction this provides the queue name before deletion.
      /// if the queue was deleted the name returned will have " (deleted)" appended to it.
      /// </summary>
      /// <remarks>
      /// If no QueueID, returns a localized "none".
      /// if StatusID invalid returns a localized "invalid queue" string.
      /// </remarks>
      public string QueueName
      {
        get
        {
          IQueue queue = Queue;
          if (queue != null)
          {
            return queue.NameLocalized;
          }
          // A missing queue with a zero or negative ID means the entry had no queue, unlike a
          // positive ID whose queue has since gone.
          if (dataObject.statenum <= 0)
          {
            return Strings.GetString("STR_RC_WVC_NONE_ANGLE");
          }
          // The name kept for a deleted queue is looked up only after the live queue lookup has
          // failed.
          string name = ServiceProvider.GetRequiredService<IQueueService>().GetNameForDeletedQueue(DataSourceName, dataObject.statenum);
          if (StringUtils.IsNullOrEmpty(name))
          {
            return Strings.GetString("STR_RC_INVALIDQUEUE");
          }
          return String.Format("{0} ({1})", name, Strings.GetString("STR_RC_DELETED"));
        }
      }

      /// <summary>
      /// Returns the name of the Action, Rule, Task List, Event used in the DB transaction
      /// Returns the operation name for operations
      /// </summary>
      public string ObjectName
      {
        get { return GetObjectName(); }
      }

      internal class VirtualFields
      {
        public const String WFMESSAGE = "wfmessage";
      }

      #endregion

      /// <summary>
      /// Parameterless constructor for use by our source only.
      /// </summary>
      [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
      public TransactionLogItem()
      {
        _lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
        _lifeCycleService = ServiceProvider.GetRequiredService<ILifeCycleService>();
      }

      /// <summary>
      /// Create a new CoreDataObjectContainerDataSourceBased to hold a object in
      /// </summary>
      /// <param name="datasourcename">The data source that the wftransactionlog item is associated with.</param>
      /// <param name="wftransactionlog">The transaction log that this item is containing</param>
      /// <param name="message">The message for the log</param>
      public TransactionLogItem(string datasourcename, wftransactionlog wftransactionlog, string message)
      {
        Guard.DoNotVerify(datasourcename);
        Guard.DoNotVerify(wftransactionlog);
        Guard.DoNotVerify(message);
        _lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
        _lifeCycleService = ServiceProvider.GetRequiredService<ILifeCycleService>();
        DataSourceName = datasourcename;
        dataObject = wftransactionlog;
        Message = message;
      }

      private string GetObjectName()
      {
        string name = String.Empty;
        switch (ObjectType)
        {
          case ObjectType.ActionOrRuleLWP:
          case ObjectType.ActionDefinition:
            IAction action = ServiceProvider.GetRequiredService<IActionProvider>().GetActions(DataSourceName).Find(dataObject.objectnum);
            // A live definition's current name takes precedence over the name saved on the log
            // row, and that saved name is used only once the definition is gone.
            if (action != null)
            {
              name = action.Name;
              break;
            }

            if (StringUtils.IsNullOrEmpty(dataObject.objectname))
            {
              // With neither a live action nor a saved name, the name becomes the localized
              // "invalid" text wrapped in angle brackets.
              name = String.Format("<" + Strings.GetString("STR_RC_WFINVALIDACTION") + ">");
              break;
            }
            name = dataObject.objectname;
            break;
          case ObjectType.RuleDefinition:
            IRule rule = ServiceProvider.GetRequiredService<IRuleProvider>().GetRules(DataSourceName).Find(dataObject.objectnum);
            if (rule != null)
            {
              name = rule.Name;
              break;
            }
            if (StringUtils.IsNullOrEmpty(dataObject.objectname))
            {
              name = String.Format("<" + Strings.GetString("STR_RC_WFINVALIDRULE") + ">");
              break;
            }
            name = dataObject.objectname;
            break;
          case ObjectType.TaskListDefinition:
            ITaskList tasklist = ServiceProvider.GetRequiredService<ITaskListProvider>().GetTaskLists(DataSourceName).Find(dataObject.objectnum);
            if (tasklist != null)
            {
              name = tasklist.Name;
              break;
            }
            if (StringUtils.IsNullOrEmpty(dataObject.objectname))
            {
              name = String.Format("<{0}>", Strings.GetString("STR_RC_WFINVALIDTASKLIST"));
              break;
            }
            name = dataObject.objectname;
            break;
          case ObjectType.EventDefinition:
            WorkflowEvent workflowEvent = (WorkflowEvent)ServiceProvider.GetRequiredService<IEventProvider>().GetEvents(DataSourceName).Find(dataObject.objectnum);
            if (workflowEvent != null)
            {
              name = workflowEvent.Name;
              break;
            }
            if (StringUtils.IsNullOrEmpty(dataObject.objectname))
            {
              // The resource key here ends with a space, so it has to match the resource table
              // exactly as written.
              name = String.Format("<{0}>", Strings.GetString("STR_RC_INVALID_WF_EVENT "));
              break;
            }
            name = dataObject.objectname;
            break;
          case ObjectType.Operation:
            // Only the low five bits of the flags select the operation, so higher flag bits do not
            // change the name. For example, flags 0x21 give 1, which is take ownership.
            long operation = dataObject.flags & 31;
            // Values outside 1, 2, 4, 8 and 16 match no case, so combined bits such as 3 leave the
            // name empty. Object types not handled above also give an empty name.
            switch (operation)
            {
              case 1:
                name = Strings.GetString("STR_RC_TAKEOWNERSHIP");
                break;
              case 8:
                name = Strings.GetString("STR_RC_RELEASEOWNERSHIP");
                break;
              case 16:
                name = Strings.GetString("STR_RC_CHANGE_OWNERSHIP");
                break;
              case 2:
                name = Strings.GetString("STR_RC_SUSPENDWORKITEM");
                break;
              case 4:
                name = Strings.GetString("STR_RC_RESTOREWORKITEM");
                break;
            }
            break;
        }
        return name;
      }

      /// <summary>
      /// Retrieves a custom transaction log message for the specified transaction log item.
      /// </summary>
      /// <param name="logMsg">The log message.</param>
      /// <returns>true if a message was determined, false otherwise</returns>
      private bool GetLogMessage(out string logMsg)
      {
        bool foundmsg = false;
        logMsg = String.Empty;

        if (ObjectType == ObjectType.QueueAssignment)
        {
          // A clear-assignments entry carries no assignee, so none is resolved for it.
          if (FlagUtility.IsFlagSet(dataObject.flags, LoadBalancingLogFlags.ClearAssignments))
          {
            logMsg = Strings.GetString("STR_RC_WF_CLEAR_LB_ASSIGNMENTS");
          }
          else
          {
            long assigneeType = 0;

            // An assignee type stored in the flags wins over the queue's current setting. The
            // check order user, then group, then role decides which one applies when more than one
            // bit is set.
            if (FlagUtility.IsFlagSet(dataObject.flags, LoadBalancingLogFlags.AssigneeTypeUser))
            {
              assigneeType = (long)LoadBalancingLogFlags.AssigneeTypeUser;
            }
            else if (FlagUtility.IsFlagSet(dataObject.flags, LoadBalancingLogFlags.AssigneeTypeUserGroup))
            {
              assigneeType = (long)LoadBalancingLogFlags.AssigneeTypeUserGroup;
            }
            else if (FlagUtility.IsFlagSet(dataObject.flags, LoadBalancingLogFlags.AssigneeTypeRole))
            {
              assigneeType = (long)LoadBalancingLogFlags.AssigneeTypeRole;
            }
            else if (Queue != null)
            {
              if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.User)
              {
                assigneeType = (long)LoadBalancingLogFlags.AssigneeTypeUser;
              }
              else if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.UserGroup)
              {
                assigneeType = (long)LoadBalancingLogFlags.AssigneeTypeUserGroup;
              }
              else if (Queue.LoadBalanceMemberType == LoadBalanceMemberType.Role)
              {
                assigneeType = (long)LoadBalancingLogFlags.AssigneeTypeRole;
              }
            }

            // A type of zero, meaning no flag and no queue, makes the assignee name "?".
            var assignee = GetLoadBalanceAssigneeName(assigneeType);

            // If neither the assign bit nor the unassign bit is set, the message stays empty, but
            // it still counts as found.
            if (FlagUtility.IsFlagSet(dataObject.flags, LoadBalancingLogFlags.AssignToInLogMessage))
            {
              logMsg = Strings.GetString("STR_RC_WF_ASSIGNED_TO", assignee);
            }
            else if (FlagUtility.IsFlagSet(dataObject.flags, LoadBalancingLogFlags.UnAssignFromInLogMessage))
            {
              logMsg = Strings.GetString("STR_RC_WF_UNASSIGNED_FROM", assignee);
            }
          }
          // Any queue-assignment entry reports a message, so the caller never falls back to the
          // stored message for it.
          foundmsg = true;
        }
        return foundmsg;
      }

      /// <summary>
      /// Gets the load balance assignee name.
      /// </summary>
      /// <param name="assigneeFlag">The assignee flag.</param>
      private string GetLoadBalanceAssigneeName(long assigneeFlag)
      {
        Guard.DoNotVerify(assigneeFlag);
        string unknown = "?";

        // find the assignee name
        string name;

        if (assigneeFlag == (long)LoadBalancingLogFlags.AssigneeTypeUser)
        {

          // For every assignee type, the ID of the user, group or role is read from param1.
          UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName).Find(dataObject.param1);
          // An assignee that cannot be resolved shows as "?" instead of failing the message.
          name = (userInfo == null) ? unknown : userInfo.DisplayName;
        }
        else if (assigneeFlag == (long)LoadBalancingLogFlags.AssigneeTypeUserGroup)
        {
          UserGroup userGroup = UserGroup.GetUserGroups(DataSourceName).Find(dataObject.param1);
          name = (userGroup == null) ? unknown : userGroup.Name;
        }
        else if (assigneeFlag == (long)LoadBalancingLogFlags.AssigneeTypeRole)
        {
          IRole role = Role.GetRoles(DataSourceName).Find(dataObject.param1);
          name = (role == null) ? unknown : role.Name;
        }
        else
        {
          name = unknown;
        }

        return name;
      }
    }

    /// <summary>
    /// Type representing a set of TransactionLogItem objects.
    /// </summary>
    public class TransactionLogResults : DataObjectResults<TransactionLogItem>
    {
    }
}
