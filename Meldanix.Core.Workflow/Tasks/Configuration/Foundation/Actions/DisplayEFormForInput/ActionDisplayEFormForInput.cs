/*
 * Defines the display-eform-for-input action task type. Configuration keeps one switch,
 * CancelCurrentAndSubsequentForms, which is stored as the HyperpageCancelAll bit of an Int64 flags
 * value in two forms: the repository FLAGS column, through the internal reader and writer, and the
 * studio key "Flags". Service registers the type for documents, folders and work objects and
 * creates the configuration, validation and report services. Validation never adds issues and
 * always reports HyperPageDisplay. The report service reads the raw "Flags" key directly instead
 * of going through Configuration.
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
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;
using TaskConfigurationBase = Meldanix.Workflow.Tasks.TaskConfigurationBase;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayEFormForInput
{
    public class Configuration: TaskConfigurationBase
    {
        /// <summary>
        /// Holds the studio configuration key, so the read and write conversions use the same name.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const String Flags = "Flags";
        }

        /// <summary>
        /// Defaults to false, meaning only the current form is cancelled until flags are read.
        /// </summary>
        private Boolean _cancelAllForms;

        public Configuration()
        {
        }

        public Boolean CancelCurrentAndSubsequentForms
        {
            get => _cancelAllForms;
            set => SetField( ref _cancelAllForms, value );
        }
        
        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, "reader" );

            // Reads the whole FLAGS column but keeps only the HyperpageCancelAll bit; any other
            // bits are not held by this class.
            var flags = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader ).ReadColumn( action.Columns.FLAGS );
            CancelCurrentAndSubsequentForms = FlagUtility.IsFlagSet( flags, ActionFlags.HyperpageCancelAll );
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, "writer" );

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );
            // The column is written with only that bit set or with 0, so other bits read earlier
            // are not carried back out.
            Int64 flags = CancelCurrentAndSubsequentForms ? (Int64)ActionFlags.HyperpageCancelAll : 0;
            internalWriter.WriteColumn( action.Columns.FLAGS, flags );
        }

        protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            // If the key is missing, the property keeps its current value, which is false for a
            // new instance.
            if ( configuration.TryGetValue( TaskConfigurationConstants.Flags, out Int64 flags ) )
            {
                CancelCurrentAndSubsequentForms = FlagUtility.IsFlagSet( flags, ActionFlags.HyperpageCancelAll );
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            // Unlike the conversion from studio configuration, this direction also checks the
            // context argument.
            Guard.VerifyArgumentNotNull( ctx, "ctx" );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );
            
            // True writes (Int64)ActionFlags.HyperpageCancelAll, and false writes 0, matching what
            // ReadOverride and ConvertFromStudioTaskConfigurationOverride test for.
            Int64 flags = CancelCurrentAndSubsequentForms ? (Int64)ActionFlags.HyperpageCancelAll : 0;
            configuration.Set( TaskConfigurationConstants.Flags, flags );
        }
    }

    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [SupportsWorkItemContentType(WorkItemType.WorkObject)]
    [TaskTypeFormsCategory]
    [SuspendedTaskType(SuspendedTaskType.HyperPageDisplay)]
    [TaskTypeOwner(TaskTypeOwner.EForms)]
    internal class Service: ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.DisplayEFormForInput );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_FORM_DISPLAY_EFORM_FOR_INPUT" ), TaskType.Action )
        {
        }

        public override long HelpTopicID
        {
            get { return 1044L; }
        }

        /// <summary>
        /// Unlike the document-only action, related configuration covers every supported work item
        /// content type.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.AllWorkItemContentTypes, SupportedWorkItemContentTypes );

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
    }

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            // not needed for this configuration
            return Task.FromResult( Create<IValidationResult>() );
        }

        /// <summary>
        /// The suspended type is fixed and does not depend on the configuration.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync( ValidationArgs args, CancellationToken cancellation )
        {
            return Task.FromResult( EnumerableUtils.AsEnumerable( SuspendedTaskType.HyperPageDisplay ) );
        }
    }

    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // Only the related configuration is set by default. No "Flags" key is written, so the
            // report starts from whatever TryGetValue yields for an absent key.
            args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration( args );
        }
    }

    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
        {
            // The result of TryGetValue is ignored, so the flag test below runs on whatever value
            // was placed in flags.
            args.Configuration.TryGetValue( "Flags", out Int64 flags );

            // Exactly one row is produced. Its label is the same in both branches, and the value
            // reads current-and-all-subsequent when the bit is set, otherwise current form only.
            if ( FlagUtility.IsFlagSet( flags, ActionFlags.HyperpageCancelAll ) )
            {
                yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_CANCEL_FORM_APPLIES_TO2" ), Strings.GetString( "STR_RC_CURRENT_AND_ALL_SUBSEQUENT" ) );
            }
            else
            {
                yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_CANCEL_FORM_APPLIES_TO2" ), Strings.GetString( "STR_RC_WF_CURRENT_FORM_ONLY" ) );
            }
        }
    }
}
