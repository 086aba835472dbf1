using System;

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway
{
	/// <summary>
	/// Task Configuration Service for AddDocumentToGateway.
	/// </summary>
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document), TaskTypeDocumentCategory, TaskTypeOwnerAttribute(TaskTypeOwner.GatewayTool)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Action Type ID string
		/// </summary>
		public const string ActionTypeID = "C63C1D41-8D2F-497C-9BE5-22348CE96020";

		/// <summary>
		/// Action Name
		/// </summary>
		public static string ActionName = Strings.GetString("STR_ADD_DOCUMENT_TO_GATEWAY");

		/// <summary>
		/// Constructs the <see cref="Service"/>
		/// </summary>
		/// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="Service" />.</param>
		public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
		{
		}

		/// <summary>
		/// Gets the configuration service for this <see cref="Service" /> type.
		/// </summary>
		/// <returns>The service.</returns>
		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			// Each getter creates a new service object bound to this module.
			return new ConfigurationService(this.Module, this);
		}

		/// <summary>
		/// Gets the validation service for this <see cref="Service"/> type.
		/// </summary>
		/// <returns>The service.</returns>
		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(this.Module);
		}

		/// <summary>
		/// Gets the dependency service for this <see cref="Service"/> type.
		/// </summary>
		/// <returns>The service.</returns>
		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		/// <summary>
		/// Gets the license service for this <see cref="Service" /> type.
		/// </summary>
		/// <returns>The service.</returns>
		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(this.Module);
		}

		/// <inheritdoc />
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(this.Module, this);
		}

		/// <inheritdoc />
		public override long HelpTopicID
		{
			get
			{
				// This help topic is fixed for the Add Document To Gateway action.
				return 10017;
			}
		}
	}
}
