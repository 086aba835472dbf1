/*
 * Moves a message work item's container to one chosen item and then stores that container: the
 * first, the last, the PoP item, or an item named in the configuration. Execute checks its inputs
 * and marks the task as failed before doing any work. It then picks the branch from the configured
 * container item type. The status becomes Success only after StoreContainer has run.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.SetContainerItem
{
    using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem;
    using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

    /// <summary>
    /// Implementation of the execution for the Workflow Task; given a configuration and a session execute what should happen when the task is used in a workflow
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>        // Your task's configuration type, and the task-specific work item type
    {
        /// <inheritdoc />
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Status starts as Fail, so any exception below leaves the task reported as failed.
            args.LastExecutionStatus = LastExecutionStatus.Fail;

            // This is a direct cast, so a session of any other type throws InvalidCastException
            // here.
            var session = (Session)sessionIn;
            // The `as` cast yields null for other work item types, and the next check rejects that
            // null.
            var workItem = item as MessageItemWorkItem;

            MessagingUtilities.VerifyArgumentNotNull(workItem, nameof(MessageItemWorkItem));
            MessagingUtilities.VerifyArgumentNotNull(workItem.MessageItem, nameof(EISMessageItem));

            // In each branch that succeeds, the container item is selected first and
            // StoreContainer is called on the same session before Success is set.
            switch (configuration.ContainerItemTypeValue)
            {
                case var first when first == ContainerItemType.First:
                    workItem.Container.SetFirstItem(session);
                    workItem.Container.StoreContainer(session);
                    args.LastExecutionStatus = LastExecutionStatus.Success;

                    break;

                case var last when last == ContainerItemType.Last:
                    workItem.Container.SetLastItem(session);
                    workItem.Container.StoreContainer(session);
                    args.LastExecutionStatus = LastExecutionStatus.Success;

                    break;

                case var pop when pop == ContainerItemType.PoP:
                    workItem.Container.SetPOPItem(session);
                    workItem.Container.StoreContainer(session);
                    args.LastExecutionStatus = LastExecutionStatus.Success;

                    break;

                case var namedItem when namedItem == ContainerItemType.NamedItem:
                    var containerItemName = configuration.ContainerItemName;

                    // A missing or whitespace-only name is a configuration error and throws. A
                    // configured name that is not found only logs a warning, and the method
                    // returns normally with Fail.
                    if (string.IsNullOrWhiteSpace(containerItemName))
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Fail;

                        throw new TaskTypeConfigurationException("Container Item Name has not been configured.");
                    }

                    // The container is stored only when TrySetItemByName reports a match. On a
                    // miss nothing is stored.
                    if (workItem.Container.TrySetItemByName(session, containerItemName))
                    {
                        workItem.Container.StoreContainer(session);
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                    else
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Fail;
                        args.WorkflowTrace.Write(
                            WorkflowTraceLevel.Warning,
                            "Container Item Name '" + containerItemName + "' is not found in the Container.");
                    }

                    break;

                // Any other type value ends the task with an exception, not with a returned Fail
                // status.
                default:
                    args.LastExecutionStatus = LastExecutionStatus.Fail;

                    throw new ArgumentNullException();
            }

            // Every path that does not throw returns None, so the outcome is carried only by
            // args.LastExecutionStatus.
            return ExecutionResult.None;
        }
    }
}
