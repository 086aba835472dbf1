/*
 * Registers the DLLExitCall action type. The constructor hands ServiceBase the ID derived from
 * ActionType.DLLExitCall, a localized display name and TaskType.Action. The overrides flag the
 * type obsolete, set its help topic and build its configuration, validation and report services on
 * demand.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DLLExitCall;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DLLExitCall
{
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.Process)]
    internal class Service : ServiceBase
    {
        public Service(ConfigurationModule module)
          : base(module, Service.ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_DLL_EXIT_CALL"), TaskType.Action)
        {
        }

        public override bool IsObsolete => true;

        public override long HelpTopicID => 1049;

        /// <summary>
        /// Static initializers finish before any instance constructor runs, so the constructor's
        /// base call already sees this ID even though the field is declared below it.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DLLExitCall);

        /// <summary>
        /// Passes itself as ITaskTypeService so the configuration service is tied to this task
        /// type.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => (ITaskTypeConfigurationService2)new ConfigurationService(this.Module, (ITaskTypeService)this);

        protected override ITaskTypeValidationService GetValidationService() => (ITaskTypeValidationService)new ValidationService(this.Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => (ITaskTypeConfigurationReportService)new ConfigurationReportService(this.Module, (ITaskTypeService)this);
    }
}
