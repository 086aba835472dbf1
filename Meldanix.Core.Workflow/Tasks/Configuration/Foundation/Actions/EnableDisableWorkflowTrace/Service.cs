/*
 * Registers the EnableDisableWorkflowTrace action type with ServiceBase under a fixed GUID string
 * and a localized name, and supplies configuration and configuration report services.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.EnableDisableWorkflowTrace;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.EnableDisableWorkflowTrace
{
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.Process)]
    internal class Service : ServiceBase
    {
        public const string ACTION_TYPE_ID = "74E8D657-FBB2-4A3D-B181-D1A96DCC17C3";

        public Service(ConfigurationModule module)
          : base(module, ACTION_TYPE_ID, Service.ACTION_NAME, TaskType.Action)
        {
        }

        public override long HelpTopicID => 1111;

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => (ITaskTypeConfigurationService2)new ConfigurationService(this.Module, (ITaskTypeService)this);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => (ITaskTypeConfigurationReportService)new ConfigurationReportService(this.Module, (ITaskTypeService)this);

        /// <summary>
        /// Static initializers run before any instance constructor, so the base call already gets
        /// this name. The field is not readonly, so reassigning it changes the name given to
        /// services built afterwards.
        /// </summary>
        public static string ACTION_NAME = Strings.GetString("STR_WFACTION_ENABLEDISABLE_WORKFLOWTRACE");
    }
}
