/*
 * Registers an external-access action under the localized create-external-user name, tagged by
 * attributes with the external-access category, form work-item content and the ExternalAccess
 * owner. The constructor hands ServiceBase the fixed type ID, that name and TaskType.Action. The
 * two factory overrides return a new configuration service bound to the CreateUser configuration
 * and a new license service on every call.
 */
using System;
using System.Text;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.CreateUser;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess
{
    [ExternalAccessCatagoryAttribute]
    [SupportsWorkItemContentType(WorkItemType.Form, 23011)]
    [TaskTypeOwner(TaskTypeOwner.ExternalAccess)]
    internal class Service : ServiceBase
    {
        public const string ACTIONTYPEID = "E5BD8DFD-56F7-4591-B34B-573B28FB712C";
        
        public Service(ConfigurationModule module) : base(module, ACTIONTYPEID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 10060;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ExternalAccessConfigurationService<Actions.CreateUser.Configuration>(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new ExternalAccessLicenseService(Module);
        }

        /// <summary>
        /// Resolved once when the type initializes, so it is set before any constructor passes it
        /// to the base.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_CREATE_EXTERNAL_USER");
    }

}
