/*
 * Passes when a work item has been owned in a queue for longer than a configured period. Execute
 * resolves the queue, falling back to the passed queue when none is configured, and builds the
 * period from TimeValue and the unit flags. InternalExecute looks up the item's entry in that
 * queue and compares the data source's current time with the time ownership began. An item that is
 * not found in the queue, or is not owned, fails the rule.
 */
using System;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.Tasks;
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenOwnedLongerThan;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Providers;
using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;

namespace Meldanix.Workflow.Core.Tasks.Rules.ItemHasBeenOwnedLongerThan
{
  using Tasks = Meldanix.Workflow.Tasks;
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly Tasks.ITaskExecutionUtils _taskExecutionUtils;

    public Execution(Tasks.ITaskExecutionUtils taskExecutionUtils)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      _taskExecutionUtils = taskExecutionUtils;
    }

    public override Tasks.ExecutionResult Execute(Meldanix.ISession session, IWorkItem content,
                                                  IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(content, nameof(content));
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      // Resolve the queue ID if not passed in because default not configured
      var queueID = configuration.QueueID;
      // Only a negative QueueID falls back to the passed queue; a QueueID of 0 is passed on to
      // InternalExecute unchanged.
      if (queueID < 0)
      {
        // Default not aplicable, so use passed value (fall back to possible parent queue)
        if (queue == null)
        {
          throw new Tasks.TaskTypeConfigurationException("QueueID property was not configured for rule");
        }
        else
        {
          queueID = queue.ID;
        }
      }
      var periodToCompare = GetTimePeriod(configuration);

      return InternalExecute(session, content, queueID, periodToCompare);
    }

    private Tasks.ExecutionResult InternalExecute(Meldanix.ISession session, IWorkItem content,
                                                  long queueID, TimeSpan periodCompare)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(content, nameof(content));
      Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));

      var retVal = Tasks.ExecutionResult.False;

      var unityItem = UnityWorkItem.FindByQueueId(
                                session, content.ID, content.ClassID, content.WorkItemType, queueID);
      if (unityItem != null && unityItem.OwnedStatus != OwnedStatus.NotOwned)
      {
        var dataSourceTime = _taskExecutionUtils.GetDataSourceTime(session);
        // The comparison is strict and uses data source time: with a 2-hour period, an item owned
        // for 2 hours and 1 minute passes, while one owned for exactly 2 hours does not.
        if (dataSourceTime - unityItem.OwnedSince > periodCompare)
        {
          retVal = Tasks.ExecutionResult.True;
        }
      }

      return retVal;
    }

    private TimeSpan GetTimePeriod(TaskConfiguration config)
    {
      Guard.VerifyArgumentNotNull(config, nameof(config));
      // A TimeValue of 0 is rejected as unconfigured.
      if (config.TimeValue == 0)
      {
        throw new Tasks.TaskTypeConfigurationException("TimeValue property was not configured for rule");
      }

      // Days are the default unit, and Hours takes precedence over Minutes when both flags are
      // set. For example, TimeValue 3 gives 3 days with no flag, 3 hours with Hours, or 3 minutes
      // with Minutes alone.
      TimeSpan ts = new TimeSpan(config.TimeValue, 0, 0, 0);

      if (FlagUtility.IsFlagSet(config.Flags, PeriodUnitFlag.Hours))
        ts = new TimeSpan(0, config.TimeValue, 0, 0);
      else if (FlagUtility.IsFlagSet(config.Flags, PeriodUnitFlag.Minutes))
        ts = new TimeSpan(0, 0, config.TimeValue, 0);

      return ts;
    }
  }
}
