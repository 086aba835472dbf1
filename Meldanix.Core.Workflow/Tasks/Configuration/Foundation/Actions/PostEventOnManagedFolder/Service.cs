/*
 * Registers the post-event-on-managed-folder action as a workflow task type and creates its
 * configuration, validation, dependency, license and report services on demand. Each service is
 * new on every call and built on the shared configuration module.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.PostEventOnManagedFolder;
using Strings = Meldanix.Localization.Strings;



namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PostEventOnManagedFolder
{
	/// <summary>
	/// Unlike the place-hold action, this one accepts both documents and document names as work
	/// item content.
	/// </summary>
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType( WorkItemType.Document )]
	[SupportsWorkItemContentType( WorkItemType.DocumentName )]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// This value is computed once, when the class loads, and passed to the base constructor
		/// along with the localized display name.
		/// </summary>
		public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID( Meldanix.Workflow.Tasks.ActionType.PostEventOnManagedFolder );

		public Service( ConfigurationModule module ) : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_SYS_POST_EVENT_ON_MANAGED_FOLDER" ), TaskType.Action )
		{
			// Nothing more to do
		}

		public override long HelpTopicID => 1059;

		protected override ITaskTypeConfigurationService2 GetConfigurationService( )
		{
			return new ConfigurationService( this.Module, this );
		}

		protected override ITaskTypeValidationService GetValidationService( )
		{
			return new ValidationService( this.Module );
		}

		/// <summary>
		/// Supplying a dependency service lets the workflow learn which property a property-based
		/// event date reads.
		/// </summary>
		protected override ITaskTypeDependencyService GetDependencyService( )
		{
			return new DependencyService( this.Module );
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
