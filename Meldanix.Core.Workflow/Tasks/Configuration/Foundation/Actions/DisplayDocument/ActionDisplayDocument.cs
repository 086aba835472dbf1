/*
 * Defines the display-document action task type. Service registers the type's ID, name, attributes
 * and help topic, and creates three helper services. ValidationService and
 * ConfigurationReportService each turn the studio configuration in args into a fresh
 * TaskConfiguration before they read any setting, so they see typed values rather than raw keys.
 * ConfigurationService writes the three display switches as false by default. Validation never
 * adds issues; its only job is to choose which suspended task type applies.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayDocument;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayDocument
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    [SuspendedTaskType(SuspendedTaskType.ExplorerWindowDisplayDocument)]
    [SuspendedTaskType(SuspendedTaskType.ExplorerWindowDisplayDocumentMaximized)]
    [TaskTypeOwner(TaskTypeOwner.UserInterface)]
    internal class Service: ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.DisplayDocument );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_DOC_DISPLAY_DOCUMENT" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1043L; }
        }

        /// <summary>
        /// Related configuration is limited to the document work item type, using the content types
        /// declared by the attributes above.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.OnlyDocumentWorkItemType, SupportedWorkItemContentTypes );

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }

        /// <summary>
        /// One related task type, the modal-dialog variant of displaying a document.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            return EnumerableUtils.AsEnumerable(
                                                  WorkflowUtils.GetActionTypeID( ActionType.ModalDialogDisplayDocument ) );
        }
    }

    internal class ValidationService: ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// No settings are checked, so a newly created result is returned with no issues added.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            return Task.FromResult( Create<IValidationResult>() );
        }

        /// <summary>
        /// The list always holds exactly one entry, and both possible values match the
        /// SuspendedTaskType attributes on Service.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var suspendedTypes = new List<SuspendedTaskType>();

            // The raw studio configuration is converted first so that DisplaySeparate reflects the
            // stored value.
            var task = new TaskConfiguration();
            task.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance, args.Configuration );
            // A separate window maps to ExplorerWindowDisplayDocument, and anything else maps to
            // the maximized variant, including the default where DisplaySeparate is false.
            if ( task.DisplaySeparate )
            {
                suspendedTypes.Add( SuspendedTaskType.ExplorerWindowDisplayDocument );
            }
            else
            {
                suspendedTypes.Add( SuspendedTaskType.ExplorerWindowDisplayDocumentMaximized );
            }
            return Task.FromResult( (IEnumerable<SuspendedTaskType>)suspendedTypes );
        }
    }

    internal class ConfigurationService: ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// With all three switches false, the report below falls into its default-behavior branch.
        /// </summary>
        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            args.Configuration.Set( "DisplaySeparate", false );
            args.Configuration.Set( "UseTopLevelWindow", false );

            args.Configuration.Set( "PrimaryPane", false );
        }
    }

    internal class ConfigurationReportService: ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
        {
            var configuration = new TaskConfiguration();
            configuration.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance, args.Configuration );

            // Neither switch set yields one checked default-behavior row and stops; this is the
            // outcome for the defaults above.
            if ( !configuration.PrimaryPane && !configuration.DisplaySeparate )
            {
                yield return new ConfigReportSettingCheckBox( Strings.GetString( "STR_OS_DEFAULT_BEHAVIOR" ), true );
                yield break;
            }

            // Primary pane takes precedence: if PrimaryPane and DisplaySeparate are both true,
            // only the primary-pane row is produced.
            if ( configuration.PrimaryPane )
            {
                yield return new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_WF_USE_PRIMARY_PANE" ), configuration.PrimaryPane );
                yield break;
            }

            // Only reached when DisplaySeparate is true and PrimaryPane is false. For example,
            // TopLevelWindow false yields two rows: separate window checked and top-level window
            // unchecked.
            yield return new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_DISPLAYINSEPARATEWINDOW" ), configuration.DisplaySeparate );
            yield return
                ( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_WF_USE_TOP_LEVEL_WINDOW" ),
                    configuration.TopLevelWindow ) );
        }
    }
}
