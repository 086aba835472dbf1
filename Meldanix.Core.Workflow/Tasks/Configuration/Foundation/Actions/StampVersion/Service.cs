/*
 * Registers the StampVersion action type for paper documents in the document category and declares
 * that it can be suspended for VerifyVersionStamping. It builds configuration, validation,
 * dependency, license and report services around the shared Module, and declares no related task
 * types.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StampVersion
{
    [TaskTypeDocumentCategory]
    [Meldanix.Core.Workflow.Tasks.Configuration.Attributes.SupportsWorkItemContentType( WorkItemType.PaperDocument )]
    [SuspendedTaskType( SuspendedTaskType.VerifyVersionStamping )]
    class Service : ServiceBase
    {
        #region public

        /// <summary>
        /// Resolved once from ActionType.StampVersion and handed to the base constructor, so every
        /// instance shares it.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.StampVersion );

        public Service( ConfigurationModule module ) : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_DOC_STAMPVERSION" ), TaskType.Action )
        {
        }

        public override long HelpTopicID { get { return 1102; } }

        #endregion

        #region protected

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // An empty sequence means no related task types are declared for this action.
            return Enumerable.Empty<Guid>();
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // Availability is decided by LicenseService, which checks one fixed product type both
            // globally and per session.
            return new LicenseService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }
        #endregion
    }
}
