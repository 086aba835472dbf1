/*
 * Defines the test action that displays the workflow property bag, together with its validation
 * service. Service supplies only configuration and validation services. Its ValidationService adds
 * no issues and reports QueueAndFinished as the one suspended task type, the same value as the
 * SuspendedTaskType attribute on Service.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Test.Actions.DisplayWFPropBagContents;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Meldanix.Core.Workflow.Tasks.Configuration.TaskType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Test.Actions.DisplayWFPropBagContents
{
    [SupportsWorkItemContentType(WorkItemType.None)]
    [TaskTypeTestCategory]
    [SuspendedTaskType(SuspendedTaskType.QueueAndFinished)]
    [TaskTypeOwner(TaskTypeOwner.Custom)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// A plain, non-localized name, unlike the names of the other task types, which come from
        /// Strings.
        /// </summary>
        public static string ActionName = "Display Property Bag Contents";
        public const string ActionTypeID = "F47FF6F6-0421-49FC-9070-059BABD1A8B3";

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
    }

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Returns a one-item sequence holding QueueAndFinished.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(EnumerableUtils.AsEnumerable(SuspendedTaskType.QueueAndFinished));
        }

        /// <summary>
        /// No issue is ever added, so every configuration passes.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(Create<IValidationResult>());
        }
    }
}
