/*
 * Registers the Call WCF Service action as a workflow task type and acts as the factory for its
 * per-aspect services. The base class receives the fixed type ID, the localized name and the
 * Action kind. Each Get*Service override builds a new service over the shared Module, and the
 * configuration and report services also receive this instance as their ITaskTypeService.
 */
using System.Collections.Generic;
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common.Core.ChangeControl.Engine;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWCFService
{
	/// <summary>
	/// This task service helps define the Call WCF Service workflow task.
	/// </summary>
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.None | Meldanix.Workflow.WorkItemType.Document | Meldanix.Workflow.WorkItemType.Folder | Meldanix.Workflow.WorkItemType.Unfiled)]
	[TaskTypeOwner(TaskTypeOwner.WebIntegration)]
	internal class Service : ServiceBase
	{
		public static Guid ActionTypeID = new Guid("FD66FD86-1EE8-401E-AAB6-8C1B52E4C7B9");
		/// <summary>
		/// Resolved once by the static initializer, then passed to the base constructor for every
		/// instance.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_WFACTION_CALLWCFSERVICE");

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, ActionName, TaskType.Action)
		{
		}

		public override long HelpTopicID
		{
			get { return 1125; }
		}

		public override IEnumerable<string> MetaKeywords
		{
			// The action is tagged with the Web meta keyword only.
			get { return new[] { StandardMetaKeywords.Web }; }
		}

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

		protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
		{
			return new ImportExportXmlService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}
}
