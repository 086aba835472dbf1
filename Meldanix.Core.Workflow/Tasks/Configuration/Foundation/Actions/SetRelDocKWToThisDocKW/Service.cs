/*
 * Registers the task type for ActionType.SetRelItemKWToThisItemKW. It fixes the type's ID,
 * localized name and help topic, and its attributes place it in the keyword category for paper
 * documents with a core owner. It also acts as a factory for the type's configuration, validation,
 * dependency and report services. Each Get...Service call builds a new instance around the shared
 * Module. The configuration and report services also receive this Service as their
 * ITaskTypeService.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetRelDocKWToThisDocKW
{
    [TaskTypeKeywordCategory]
    [Meldanix.Core.Workflow.Tasks.Configuration.Attributes.SupportsWorkItemContentType( WorkItemType.PaperDocument )]
    [Meldanix.Workflow.Tasks.TaskTypeOwner(TaskTypeOwner.Core)]
    class Service : ServiceBase
    {
        #region public
        /// <summary>
        /// Computed once when the type is initialised and passed to the base constructor, so every
        /// instance shares the same action type ID.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.SetRelItemKWToThisItemKW );

        public Service( ConfigurationModule module ) : base( module, ActionTypeID,
            Strings.GetString( "STR_RC_WFACTION_KEY_SET_REL_DOC_KW_TO_THIS_DOC_KW" ), TaskType.Action )
        {
        }

        public override long HelpTopicID { get { return 1097; } }

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                // Related configuration is described per single work item and limited to the
                // content types the base class reports as supported.
                return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.ForSingleWorkItem, SupportedWorkItemContentTypes );
            }
        }
        #endregion

        #region protected
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passing this lets the configuration service reach the task type it configures.
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
        #endregion
    }
}
