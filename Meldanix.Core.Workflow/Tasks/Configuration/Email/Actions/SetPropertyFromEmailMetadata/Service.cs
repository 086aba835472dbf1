/*
 * Registers the set-property-from-email-metadata action task type in the email category, for
 * document work items, owned by email, with a fixed type GUID and a localized name. Like other
 * action services, it passes these to the base constructor with TaskType.Action. Beyond
 * configuration, report and validation services, it also supplies a dependency service. Each
 * override builds a new service from the module; the configuration and report services also
 * receive this instance as their task type service.
 */
using System;
using System.Text;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.SetPropertyFromEmailMetadata;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.SetPropertyFromEmailMetadata
{
    [TaskTypeEmailCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [Meldanix.Workflow.Tasks.TaskTypeOwnerAttribute(Meldanix.Workflow.Tasks.TaskTypeOwner.Email)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Resolved once, at type initialization, in the language current at that moment.
        /// </summary>
        public static readonly string ActionName = Strings.GetString("STR_EML_SET_PROP_FROM_METADATA");

        public const string ActionTypeID = "742EFA1A-D7A0-4ADF-91A9-D23034E8117D";

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }

        /// <summary>
        /// Each call builds a new DependencyService from the module alone.
        /// </summary>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(this.Module);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        public override long HelpTopicID => 10105;
    }
}
