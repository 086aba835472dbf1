/*
 * Defines the display-message-box action task type for all work item content types. Each helper
 * service converts the studio configuration into a fresh TaskConfiguration and works from its
 * MessageText. Validation raises a configuration issue when the text is null or empty. The report
 * shows the text. The dependency service takes item IDs and property names from tokens in the text
 * and returns empty sequences when there is no text. ConfigurationService turns on property bag
 * support, and validation always reports MessageBoxDisplay as the suspended type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayMessageBox;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayMessageBox
{
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeSystemCategory]
    [SuspendedTaskType(SuspendedTaskType.MessageBoxDisplay)]
    [TaskTypeOwner(TaskTypeOwner.UserInterface)]
    internal class Service: ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DisplayMessageBox);

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_NOTIFY_DISPLAY_MESSAGE_BOX" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1047L; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }
    }

    internal class ValidationService: ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// The message text is the only setting checked; any other configuration is accepted as is.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var result = Create<IValidationResult>();

            var taskConfig = new TaskConfiguration();
            taskConfig.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance, args.Configuration );

            // Null and empty text are both rejected, but whitespace-only text passes this check.
            if ( String.IsNullOrEmpty( taskConfig.MessageText ) )
            {
                // The issue is recorded with Configuration severity under the MessageText setting
                // name, and the result is still returned rather than thrown.
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_NO_MESSAGE_TEXT" ), ValidationIssueSeverity.Configuration, "MessageText" );
            }

            return Task.FromResult( result );
        }

        /// <summary>
        /// The suspended type is fixed and matches the SuspendedTaskType attribute on Service.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync( ValidationArgs args, CancellationToken cancellation )
        {
            return Task.FromResult( EnumerableUtils.AsEnumerable( SuspendedTaskType.MessageBoxDisplay ) );
        }
    }

    internal class ConfigurationService: ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override Boolean SupportsPropertyBags
        {
            get
            {
                // This task type supports task property bags.
                return true;
            }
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
            var taskConfig = new TaskConfiguration();
            taskConfig.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance,
                args.Configuration );

            // A single row with the message text. The report does not validate, so the value may
            // be null or empty here.
            yield return
                ( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_MESSAGE_TEXT" ),
                    taskConfig.MessageText ) );
        }
    }

    internal class DependencyService: DependencyServiceBase
    {
        public DependencyService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// Empty or null text returns an empty sequence without calling the token parser; otherwise
        /// the base class extracts item IDs from tokens in the text.
        /// </summary>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync( IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation )
        {
            var taskConfig = new TaskConfiguration();
            taskConfig.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance, configuration );

            if ( !String.IsNullOrEmpty( taskConfig.MessageText ) )
            {
                return Task.FromResult( GetDependenciesFromTokens( taskConfig.MessageText ) );
            }
            return Task.FromResult( Enumerable.Empty<ItemID>() );
        }

        /// <summary>
        /// Follows the same pattern as GetDependenciesAsync: property names come from tokens in the
        /// message text, and there are none when the text is empty.
        /// </summary>
        public override IEnumerable<String> GetPropertyNames( ITaskConfiguration configuration )
        {
            var taskConfig = new TaskConfiguration();
            taskConfig.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance, configuration );

            if ( !String.IsNullOrEmpty( taskConfig.MessageText ) )
            {
                return GetPropertyNamesFromTokens( taskConfig.MessageText );
            }
            return Enumerable.Empty<String>();
        }
    }
}
