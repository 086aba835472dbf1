using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateEqualToAutoFillValue;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetEntryToQueueDateEqualToAutoFillValue
{
	/// <summary>
	/// This is the execute task that will be executed during the life cycle process.
	/// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
	{
		/// <summary>
		/// System keyword type ID of the date/time the item entered the queue
		/// </summary>
		private const long DateTimeEntryInQueueKeywordTypeID = -71L;

		private readonly ITaskExecutionUtils _taskExecutionUtils;

		/// <summary>
		/// Ctor
		/// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

			_taskExecutionUtils = taskExecutionUtils;
		}

		/// <summary>
		/// Execute Task
		/// </summary>
		/// <param name="session"></param>
		/// <param name="item"></param>
		/// <param name="queue"></param>
		/// <param name="config"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue,
			TaskConfiguration config, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(config, nameof(config));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			var result = ExecutionResult.None;
			args.LastExecutionStatus = LastExecutionStatus.NotExecuted;

			var workflowInstanceID = args.LifeCycleID;

			// Zero or negative set IDs are rejected before any keyword lookup.
			if (config.KeySetID <= 0)
			{
				throw new TaskTypeConfigurationException("Failed to obtain keyword set ID from property");
			}

			var keywords = _taskExecutionUtils.Keywords.GetKeywordsFromAutoFillValue(session, args.WorkflowTrace, item,
				config.KeySetID, config.SecondKeywordTypeID, config.KeywordTypeID);
            // The first keyword whose localized value is written successfully wins; later ones are
            // ignored, and an empty result leaves the task NotExecuted.
            foreach (var keyword in keywords)
			{
				// The value is read under the System security mask and passed on as its localized
				// string, so the setter must parse that text.
				var keywordValue = keyword.GetLocalizedString(ForceSecurityMask.System);
				if (_taskExecutionUtils.WorkItems.SetSystemKeywordValue(session, args.WorkflowTrace, item,
					DateTimeEntryInQueueKeywordTypeID, keywordValue, workflowInstanceID, false))
				{
					args.LastExecutionStatus = LastExecutionStatus.Executed;
					break;
				}
			}
			return result;
		}
	}
}
