/*
 * Registers the place-hold-on-managed-folder action as a workflow task type and hands out the
 * services that configure, validate, license and report on it. Each service is created new on
 * every call and built on the shared configuration module.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder;
using Strings = Meldanix.Localization.Strings;



namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PlaceHoldOnManagedFolder
{
	/// <summary>
	/// These attributes limit the action to document work items and file it in the document
	/// category.
	/// </summary>
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType( WorkItemType.Document )]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// This value is computed once, when the class loads, and the same ID is passed to the base
		/// constructor.
		/// </summary>
		public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID( Meldanix.Workflow.Tasks.ActionType.PlaceHoldOnManagedFolder );

		public Service( ConfigurationModule module ) : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_SYS_PLACE_HOLD_ON_MANAGED_FOLDER" ), TaskType.Action )
		{
			// Nothing more to do
		}

		public override long HelpTopicID => 1058;

		/// <summary>
		/// The service passes itself in as the task type, so the configuration service can refer
		/// back to it.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService( )
		{
			return new ConfigurationService( this.Module, this );
		}

		protected override ITaskTypeValidationService GetValidationService( )
		{
			return new ValidationService( this.Module );
		}

		protected override ITaskTypeLicenseService GetLicenseService( )
		{
			return new LicenseService( this.Module );
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService( )
		{
			return new ConfigurationReportService( Module, this );
		}
	}
}
