/*
 * Registers the delete-keyword-record action type and creates its helper services. The attributes
 * put it in the keyword category, allow document and folder work items and mark it as a foundation
 * type. Each override returns a new service over the shared module, and the configuration and
 * report services also receive this instance. An import/export service is supplied so that items
 * referenced by the search criteria are handled on export and import.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeywordRecord;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeywordRecord
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Folder)]
	[TaskTypeOwner(TaskTypeOwner.Foundation)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// The action type ID is a fixed GUID, so changing it registers this service under a
		/// different action type.
		/// </summary>
		public static readonly Guid ActionTypeID = new Guid("B2DF0202-6519-409C-B914-DCE645719131");

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_DELETE_KEYRECORD"), TaskType.Action)
		{
		}

		#region ITaskTypeService implementations

		public override long HelpTopicID => 1126;

		#endregion //ITaskTypeService implementations

		#region ServiceBase overridden methods

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override ITaskTypeImportExportService GetImportExportService()
		{
			return new ImportExportService(Module);
		}
		#endregion //ServiceBase overridden methods
	}
}
