/*
 * Registers the create-form action task type. The attributes declare its forms category, that it
 * accepts any work item content type, the two ways it may suspend, and its owner. The constructor
 * passes the fixed action type ID and a localized display name to ServiceBase. Each Get override
 * builds a new helper service over the same module for configuration, validation, reporting or
 * dependencies.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using System.Configuration;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
    [TaskTypeFormsCategory]
    [SupportsWorkItemContentType(WorkItemType.Everything)]
    [SuspendedTaskType(SuspendedTaskType.WaitForDataOrSignature)]
    [SuspendedTaskType(SuspendedTaskType.WaitForData)]
    [TaskTypeOwner(TaskTypeOwner.ReceptorRegistered)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Computed once per process from ActionType.CreateForm and shared by every instance as
        /// this task type's identifier.
        /// </summary>
        public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.CreateForm);

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_FORM_CREATE_E_FORM"), TaskType.Action)
        { }

        public override long HelpTopicID => 1026;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }
    }
}
