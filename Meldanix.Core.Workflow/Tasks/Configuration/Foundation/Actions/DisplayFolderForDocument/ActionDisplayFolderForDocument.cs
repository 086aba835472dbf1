/*
 * Defines the display-folder-for-document action task type. Its Configuration adds nothing to
 * GenericTaskConfigurationBase. Service registers the type for documents and creates only a
 * configuration service and a validation service. Validation never adds issues and always reports
 * ExplorerWindowDisplayFolder. The configuration service exposes no pages, so the type has no
 * editable settings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayFolderForDocument
{
    /// <summary>
    /// Carries no members of its own; all state and serialization come from the generic base.
    /// </summary>
    public class Configuration: GenericTaskConfigurationBase
    {
        public Configuration()
        {
        }
    }

    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    [SuspendedTaskType(SuspendedTaskType.ExplorerWindowDisplayFolder)]
    [TaskTypeOwner(TaskTypeOwner.Explorer)]
    internal class Service: ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DisplayFolderForDocument);

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_DOC_DISPLAY_FOLDER_FOR_DOCUMENT" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1045L; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }
    }

    internal class ValidationService: ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// Overrides GetSuspendedTaskTypesAsync itself, not the Impl method the other validation
        /// services override, and returns the single type declared on Service.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync( ValidationArgs args, CancellationToken cancellation )
        {
            return Task.FromResult( EnumerableUtils.AsEnumerable( SuspendedTaskType.ExplorerWindowDisplayFolder ) );
        }

        /// <summary>
        /// There are no settings to check, so the result carries no issues.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            return Task.FromResult( Create<IValidationResult>() );
        }
    }

    internal class ConfigurationService: ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Yields an empty sequence, so no configuration pages are offered for this task type.
        /// </summary>
        public override IEnumerable<ITaskTypeConfigurationPage> GetPages( ConfigurationArgs args )
        {
            yield break;
        }
    }
}
