/*
 * Ties one email action task type together: its fixed ID, localized name and Action kind go to the
 * base constructor, and each factory override returns a fresh service for configuration,
 * reporting, dependencies, validation or XML import and export.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment
{
    [TaskTypeEmailCategory]
    [SupportsWorkItemContentType( WorkItemType.Task )]
    [TaskTypeOwner( TaskTypeOwner.Core )]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "7B8EE0A2-DD10-41F8-915D-8E82E3F71CC8";

		/// <summary>
		/// Looked up once when the type initializes and kept for the life of the process.
		/// </summary>
		public static readonly string ActionName = Meldanix.Localization.Strings.GetString("STR_EML_CREATE_DOC_FROM_EMAIL_ATTACH");

		public Service(ConfigurationModule module) 
            : base( module, ActionTypeID, ActionName, TaskType.Action )
        {}

		/// <summary>
		/// Only the configuration and report services also receive this Service; the others get
		/// just the module.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
		{
			return new ImportExportXmlService(Module);
		}

		public override long HelpTopicID { get => 10109; }
    }
}
