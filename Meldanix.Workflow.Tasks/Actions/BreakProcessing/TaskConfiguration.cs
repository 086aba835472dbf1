/*
 * Stores one choice of how processing stops, encoded in three bits of the action FLAGS column and
 * exposed to Studio as the enum's number under "BreakType". BreakAll marks every choice except
 * BreakCurrentTaskList. InheritKeywords or DisplaySeparate then picks between the three BreakAll
 * variants. Reading and writing are inverse mappings of the same bit table.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.BreakProcessing
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        private BreakProcessingType _breakProcessingType;

        public TaskConfiguration()
        {
        }

        public BreakProcessingType BreakProcessingType
            {
            get { return _breakProcessingType; }
            set { this.SetField( ref _breakProcessingType, value ); }
            }

        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, nameof(reader) );

            long flags = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader )
                .ReadColumn<long>( action.Columns.FLAGS );

            // With BreakAll clear the result is BreakCurrentTaskList, whatever the other bits
            // hold.
            var breakType = BreakProcessingType.BreakCurrentTaskList;
            if( flags.IsFlagSet( ActionFlags.BreakAll ) )
                {
                // InheritKeywords is tested before DisplaySeparate. For example, flags with
                // BreakAll, InheritKeywords and DisplaySeparate all set read as
                // BreakTimerExecution.
                if( flags.IsFlagSet( ActionFlags.InheritKeywords ) )
                    {
                    breakType = BreakProcessingType.BreakTimerExecution;
                    }
                else if( flags.IsFlagSet( ActionFlags.DisplaySeparate ) )
                    {
                    breakType = BreakProcessingType.BreakAllProcessingTopLevelDocument;
                    }
                else
                    {
                    breakType = BreakProcessingType.BreakAllProcessingCurrentDocument;
                    }
                }

            BreakProcessingType = breakType;
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, nameof(writer) );

            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );
            long flags = 0;

            // BreakCurrentTaskList matches no case, so it is written as zero flags, which
            // ReadOverride turns back into BreakCurrentTaskList. Any unnamed enum value is also
            // written as zero.
            switch( BreakProcessingType )
                {
                case BreakProcessingType.BreakAllProcessingCurrentDocument:
                    flags = flags.SetFlag( ActionFlags.BreakAll, value: true );
                    break;

                case BreakProcessingType.BreakAllProcessingTopLevelDocument:
                    flags = flags.SetFlag( ActionFlags.BreakAll, value: true );
                    flags = flags.SetFlag( ActionFlags.DisplaySeparate, value: true );
                    break;

                case BreakProcessingType.BreakTimerExecution:
                    flags = flags.SetFlag( ActionFlags.BreakAll, value: true );
                    flags = flags.SetFlag( ActionFlags.InheritKeywords, value: true );
                    break;
                }

            // The column is overwritten with only the bits set above.
            internalWriter.WriteColumn( action.Columns.FLAGS, value: flags );
        }

        protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( configuration, nameof(configuration) );

            if( configuration.TryGetValue( TaskConfigurationConstants.BreakType, out long breakType ) )
                {
                // The number is cast without a range check. A value with no enum name is kept
                // until WriteOverride, where it matches no case and is stored as zero.
                BreakProcessingType = (BreakProcessingType)breakType;
                }
        }

        protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( ctx, nameof( ctx ) );
            Guard.VerifyArgumentNotNull( configuration, nameof(configuration) );

            // The enum is sent as a long, matching the long type that ConvertFromStudio reads
            // back.
            configuration.Set( TaskConfigurationConstants.BreakType, (long)BreakProcessingType );
        }

        private static class TaskConfigurationConstants
        {
            public const string BreakType = "BreakType";
        }
    }
}
