/*
 * Registers the sign-document task type together with its minimal validation. The type ID comes
 * from WorkflowUtils for the SignDocument action type rather than from a literal. The service
 * supplies configuration, license, report and validation services but overrides no dependency
 * service. The nested ValidationService raises no issues and reports WorkView as the suspended
 * task type, which matches the SuspendedTaskType attribute on Service.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SignDocument
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Threading;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Configuration.Repository.ValidationIssues;

    [TaskTypeDocumentCategory]
	[SupportsWorkItemContentType( WorkItemType.Document )]
	[SuspendedTaskType( SuspendedTaskType.WorkView )]
	[TaskTypeOwner( TaskTypeOwner.Meldanix )]
	internal class Service : ServiceBase
	{
		public Service( ConfigurationModule module ) : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_DOC_SIGN_DOCUMENT" ), TaskType.Action ) {}
		public override long HelpTopicID => 1100;

        /// <summary>
        /// Workflow Action Type ID for "Sign Document"
        /// in guid form.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.SignDocument );
        /// <summary>
        /// The configuration and report services receive this service as their task type service.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService( Module, this );

		protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService( Module );
        
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService( Module, this );

		protected override ITaskTypeValidationService GetValidationService() => new ValidationService( Module );
    }

    internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module ) : base( module ) {}
        
        /// <summary>
        /// Reports WorkView whatever the args hold.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync( ValidationArgs args, CancellationToken cancellation ) => Task.FromResult( ( SuspendedTaskType.WorkView ).AsEnumerable() );

        /// <summary>
        /// Always returns an empty result, so this action's configuration never fails validation.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation ) => Task.FromResult( Create<IValidationResult>() );
	}
}
