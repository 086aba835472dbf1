/*
 * Holds the settings of the remove-document-from-reading-group action: a flags enum and one
 * reading group ID. The store side uses the FLAGS column plus a ReadingGroupNum value, and handles
 * the reading group only when the OnlyRG flag is set. The studio side uses the keys Flags and
 * ReadingGroup, and copies the reading group whatever the flags say.
 */
using Meldanix.Common.Core.Workflow.Flags;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using static Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.RemoveDocumentFromReadingGroup
{
    /// <summary>
    /// Configuration for the remove document from reading group action.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        private RemoveDocFromRGFlags _flags;
        private long _readingGroup;

        /// <summary>
        /// The flags of the configuration.
        /// </summary>
        public RemoveDocFromRGFlags Flags
        {
            get { return _flags; }
            set { SetField( ref _flags, value ); }
        }

        /// <summary>
        /// The id of reading group.
        /// </summary>
        public long ReadingGroup
        {
            get { return _readingGroup; }
            set { SetField( ref _readingGroup, value ); }
        }

        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader )
        {
            VerifyArgumentNotNull( reader, nameof( reader ) );

            var readerInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader );
            // The raw column value is cast straight to the enum, so every stored bit is kept in
            // Flags.
            Flags = (RemoveDocFromRGFlags)readerInternal.ReadColumn( action.Columns.FLAGS );

            // ReadingGroup is set only when three things hold: OnlyRG is set, ReadingGroupNum is
            // present, and its value is positive. In every other case the property keeps its
            // previous value.
            if( FlagUtility.IsFlagSet( Flags, RemoveDocFromRGFlags.OnlyRG ) &&
                reader.TryGetValue(
                    "ReadingGroupNum",
                    out long readingGroup ) &&
                readingGroup > 0 )
            {
                ReadingGroup = readingGroup;
            }
        }

        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer )
        {
            VerifyArgumentNotNull( writer, nameof( writer ) );

            var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );
            // Flags is written back whole, including any bits beyond those the report shows.
            writerInternal.WriteColumn( action.Columns.FLAGS, (long)Flags );

            // With OnlyRG set, ReadingGroupNum is written even when ReadingGroup is 0. Without
            // OnlyRG, no group number is written.
            if( FlagUtility.IsFlagSet( Flags, RemoveDocFromRGFlags.OnlyRG ) )
            {
                writer.Set(
                    "ReadingGroupNum",
                    ReadingGroup );
            }
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration )
        {
            VerifyArgumentNotNull( configuration, nameof( configuration ) );
            // A missing Flags key leaves Flags unchanged rather than clearing it.
            if( configuration.TryGetValue(
                    TaskConfigurationConstants.Flags,
                    out long flagsValue ) )
            {
                Flags = (RemoveDocFromRGFlags)flagsValue;
            }
            if( configuration.TryGetValue(
                    TaskConfigurationConstants.ReadingGroup,
                    out IItemID? readingGroup ) )
            {
                // The item's ID is copied with no range check and regardless of the OnlyRG flag.
                ReadingGroup = readingGroup.ID;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration )
        {
            VerifyArgumentNotNull( ctx, nameof( ctx ) );
            VerifyArgumentNotNull( configuration, nameof( configuration ) );

            configuration.Set(
                TaskConfigurationConstants.Flags,
                (long)Flags );

            // A zero ID is skipped, so the ReadingGroup key stays absent rather than holding an
            // item ID built from 0.
            if( ReadingGroup != 0 )
            {
                configuration.Set(
                    TaskConfigurationConstants.ReadingGroup,
                    ctx.ItemID.Create(
                        IDType.ReadingGroup,
                        ReadingGroup ) );
            }
        }

        /// <summary>
        /// Key names come from nameof, so they are "Flags" and "ReadingGroup". These are the same
        /// strings the report and validation services look up.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string Flags = nameof( Flags );
            public const string ReadingGroup = nameof( ReadingGroup );
        }
    }
}
