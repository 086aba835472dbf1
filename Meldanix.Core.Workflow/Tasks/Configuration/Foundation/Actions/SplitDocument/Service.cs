/*
 * Registers the SplitDocument action type in the document category for paper documents, owned by
 * core, and declares that it can be suspended for MissingCustomKeywordFlow. It supplies
 * configuration, validation and report services, each built around the shared Module.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Core.Workflow.Common.Flags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SplitDocument
{
    [TaskTypeDocumentCategory]
    [Meldanix.Core.Workflow.Tasks.Configuration.Attributes.SupportsWorkItemContentType( WorkItemType.PaperDocument )]
    [SuspendedTaskType( SuspendedTaskType.MissingCustomKeywordFlow )]
    [Meldanix.Workflow.Tasks.TaskTypeOwner( TaskTypeOwner.Core ),]
    class Service : ServiceBase
    {
        #region public
        /// <summary>
        /// Resolved once from ActionType.SplitDocument and passed to the base constructor, so all
        /// instances share it.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.SplitDocument );

        public Service( ConfigurationModule module ) : base( module, ActionTypeID, 
            Strings.GetString( "STR_RC_WFACTION_DOC_SPLITDOC" ), TaskType.Action )
        {
        }

        public override long HelpTopicID { get { return 1101; } }
        #endregion

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            // Returns the service that both checks the keyword-type selection and decides when
            // MissingCustomKeywordFlow applies.
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }
    }
}
