/*
 * Moves a message work item into another life cycle and can carry its persistent property bag
 * along. Execute first checks the configured destination, then checks that the message item's type
 * is associated with that life cycle. Only then does it ask the message item handler to transition
 * the item, which returns the new work item. When copying is enabled, the source bag is read under
 * the current life cycle and copied into the new work item's bag under the destination life cycle.
 * The result has no child work items.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Integrations.Messaging.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.TransitionContainerItem
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem.Configuration;
	using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		private readonly ILifeCycleProvider _lifeCycleProvider;
		private readonly IPropertyBagProvider _propertyBagProvider;

		public Execution(ILifeCycleProvider lifeCycleProvider, IPropertyBagProvider propertyBagProvider)
		{
			_lifeCycleProvider = lifeCycleProvider;
			_propertyBagProvider = propertyBagProvider;
		}

		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue,
			Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			args.LastExecutionStatus = LastExecutionStatus.Failed;

			var session = (Session)sessionIn;

			// A destination ID of zero or below means the task was not configured, so this throws
			// a configuration exception instead of tracing a failure.
			if (configuration.DestinationLifeCycleID <= 0)
			{
				throw new TaskTypeConfigurationException("Transition Life Cycle is not configured.");
			}

			var msgItemWorkitem = item as MessageItemWorkItem;
			MessagingUtilities.VerifyArgumentNotNull(msgItemWorkitem, "MessageItemWorkItem");
			EISMessageItem srcMsgItem = msgItemWorkitem.MessageItem;
			MessagingUtilities.VerifyArgumentNotNull(srcMsgItem, "EISMessageItem");

			ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, configuration.DestinationLifeCycleID);
			MessagingUtilities.VerifyArgumentNotNull(lifeCycle, "LifeCycle", configuration.DestinationLifeCycleID);

			// The transition goes ahead only when the message item's type ID is among the
			// destination life cycle's associated item type IDs; otherwise the error is traced and
			// the status stays Failed.
			bool isMessageItemTypeAssociated = lifeCycle.AssociatedItemTypeIDs.Select(o => o.ItemTypeID).Contains(srcMsgItem.MessageItemTypeId);
			if (isMessageItemTypeAssociated)
			{
				IWorkItem newWi = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName)
					.TransitionMessageItem(session, srcMsgItem, configuration.DestinationLifeCycleID);

				if (configuration.CopyPersistentPropertyBag)
				{
					// Both bags are read with the cache bypassed: the source under
					// args.LifeCycleID and the original work item, the destination under the new
					// life cycle and the new work item.
					IWorkItemPersistentPropertyBag srcPpb = _propertyBagProvider.GetWorkItemPersistentPropertyBag(session, args.LifeCycleID, msgItemWorkitem, PropertyBagCachePolicy.Bypass);
					// When the source bag is empty, the destination bag is never loaded.
					if (srcPpb.Count > 0)
					{
						IWorkItemPersistentPropertyBag destPpb = _propertyBagProvider.GetWorkItemPersistentPropertyBag(session, lifeCycle.ID, newWi, PropertyBagCachePolicy.Bypass);
						srcPpb.CopyTo(destPpb);
					}
				}

				args.LastExecutionStatus = LastExecutionStatus.Success;
			}
			else
			{
				args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "MessageItemType '" + srcMsgItem.MessageItemType.NameLocalized + "' is not associated with destination LifeCycle");
			}

			return ExecutionResult.None;
		}
	}
}
