using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
	[TaskTypeFormsCategory]
	[TaskTypeOwner(TaskTypeOwner.UnityForms)]
	[SupportsWorkItemContentType(WorkItemType.All)]
	[SuspendedTaskType(SuspendedTaskType.Forms)]
	internal class Service : ServiceBase
	{
		// Hard coding the ActionTypeGuid to cover the case
		// when the repository index is invalid and the task type name is not populated
		/// <summary>
		/// The action type GUID.
		/// </summary>
		public const string ActionTypeID = "535C1F18-980D-47D9-9F66-51261AE09DED";
		/// <summary>
		/// The Name of the action to create.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_RC_WFACTION_CREATE_FORM");

		/// <inheritdoc cref="ServiceBase" />
		public Service(ConfigurationModule module) :
			base(module, ActionTypeID, ActionName, TaskType.Action)
		{
		}

		/// <inheritdoc cref="ServiceBase" />
		public override long HelpTopicID => 10005;

		/// <inheritdoc cref="ServiceBase" />
		public override IEnumerable<string> MetaKeywords
		{
			get
			{
				yield return StandardMetaKeywords.Unity;
				yield return StandardMetaKeywords.Image;
				yield return StandardMetaKeywords.Form;
			}
		}

		/// <inheritdoc cref="ServiceBase" />
		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(this.Module, this);
		}

		/// <inheritdoc cref="ServiceBase" />
		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(this.Module);
		}

		/// <inheritdoc cref="ServiceBase" />
		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(this.Module);
		}

		/// <inheritdoc cref="ServiceBase" />
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(this.Module, this);
		}

		/// <inheritdoc cref="ServiceBase" />
		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(this.Module);
		}
	}
}
