/*
 * Defines a test action type with a fixed name and GUID, registered as an action. Its only service
 * override supplies a ConfigurationService built from the module and this type.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using static Meldanix.Core.Workflow.Tasks.Configuration.TaskType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Test.Actions.PropPageExceptionTest
{
    [SupportsWorkItemContentType(WorkItemType.None)]
    [TaskTypeTestCategory]
    internal class Service : ServiceBase
    {
        public static string ActionName = "Property Page Exception Test (No Execution Impl)";
        public const string ActionTypeID = "DD8F59EF-156F-4B31-83A0-47620A21C0AA";

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }
    }
}
