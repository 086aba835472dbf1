/*
 * Decides a workflow rule by comparing the message item type ID in the task configuration with the
 * type ID of the message item carried by the work item. It returns ExecutionResult.True on a match
 * and ExecutionResult.False otherwise. Before comparing, it rejects a configured ID of zero or
 * less with a TaskTypeConfigurationException. It also passes the configured type lookup, the work
 * item cast and the work item's message item through MessagingUtilities checks.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Rules.CompareMessageItemType
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType.Configuration;
	using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

	/// <summary>
	/// Task worker class for the CompareMessageItemType task
	/// </summary>
	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		/// <summary>
		/// Instantiates the <see cref="Execution"/> object.
		/// </summary>
		public Execution()
		{
		}

		/// <inheritdoc />
		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// The concrete Session is needed for its DataSourceName, which the type lookup below
			// uses.
			var session = (Session)sessionIn;
			long messageItemTypeId = configuration.MessageItemTypeID;
			// IDs of zero or below count as "not configured", so a default or unset configuration
			// fails here before any lookup.
			if (messageItemTypeId <= 0)
			{
				throw new TaskTypeConfigurationException(Strings.GetString("STR_WF_MSGITEMTYPE_NOT_CONFIGURED"));
			}

			// Looks up the configured type in the session's data source only to check it; the
			// comparison below uses the raw ID, not this object.
			MessagingUtilities.VerifyArgumentNotNull(EISMessageItemType.FromID(session.DataSourceName, messageItemTypeId), "EISMessageItemType", messageItemTypeId);

			// The `as` cast yields null for any work item that is not a MessageItemWorkItem, which
			// is what this check receives in that case.
			MessagingUtilities.VerifyArgumentNotNull(item as MessageItemWorkItem, "MessageItemWorkItem");

			EISMessageItem messageItem = ((MessageItemWorkItem)item).MessageItem;
			MessagingUtilities.VerifyArgumentNotNull(messageItem, "EISMessageItem");

			// Starts at False so that only an exact ID match changes the outcome; for example,
			// configured 12 against an item type of 15 stays False.
			ExecutionResult result = ExecutionResult.False;

			if (messageItemTypeId == messageItem.MessageItemTypeId)
			{
				result = ExecutionResult.True;
			}

			return result;
		}
	}
}
