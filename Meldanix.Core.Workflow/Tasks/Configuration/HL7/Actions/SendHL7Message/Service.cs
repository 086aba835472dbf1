using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message
{
	/// <summary>
	/// Task Configuration Service for SendHL7Message.
	/// </summary>
	[TaskTypeSystemCategory, SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document),
		SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Folder)]
    internal class Service : ServiceBase
	{
		/// <summary>
		/// The Task Type ID
		/// </summary>
		public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.ApplicationBridge);

		/// <summary>
		/// Constructs the <see cref="Service"/>
		/// </summary>
		/// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="Service" />.</param>
		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_MED_SEND_HL7_MESSAGE"), TaskType.Action)
		{
		}

		/// <inheritdoc />
		public override long HelpTopicID
		{
			// This help topic is fixed for the Send HL7 Message action type.
			get
			{
				return 1081;
			}
		}

		/// <summary>
		/// Gets the configuration service for this <see cref="Service" /> type.
		/// </summary>
		/// <returns>The service.</returns>
		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			// Each getter builds a new service object, bound to this module, on every call.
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
		/// Gets the license service for this <see cref="Service"/> type.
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
		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(this.Module);
		}
	}
}
