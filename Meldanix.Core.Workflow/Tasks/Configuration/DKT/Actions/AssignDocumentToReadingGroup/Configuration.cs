/*
 * Holds the settings of the assign-document-to-reading-group action: three switches packed into
 * one flags value, and three group IDs. ReadOverride and WriteOverride move them to and from the
 * task-type store, using a FLAGS column plus the named values ReadingGroupNum, FirstApprGroupNum
 * and SecondApprGroupNum. ConvertFromStudio and ConvertToStudio move them to and from a studio
 * configuration, using the keys in TaskConfigurationConstants, where group IDs travel as item IDs.
 * Every property setter goes through the base class SetField. An ID of zero acts as "not chosen":
 * the writers skip a zero reading group, and the readers leave a property unchanged when its value
 * is absent.
 */
using Meldanix.Common;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using static Meldanix.Common.Guard;
using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.AssignDocumentToReadingGroup
{
    /// <summary>
    /// Both directions rebuild the flags value from the three booleans. Any bit in the stored flags
    /// other than UsePrevRevision, UseGroup and Important is therefore not carried through a
    /// read/write round trip.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Key names used in the studio configuration. Because nameof yields the identifier text,
        /// Flags is "Flags" and ReadingGroupID is "ReadingGroupID"; the report service looks up
        /// these same literal strings.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string Flags = nameof( Flags );
            public const string ReadingGroupID = nameof( ReadingGroupID );
            public const string FirstApprovalGroupID = nameof( FirstApprovalGroupID );
            public const string SecondApprovalGroupID = nameof( SecondApprovalGroupID );
        }

        private bool _usePreviousRevision;
        private bool _useGroup;
        private bool _important;
        /// <summary>
        /// Group IDs default to 0 on a new instance. WriteOverride omits any ID that is 0, so a
        /// missing stored value reads back as 0.
        /// </summary>
        private long _readingGroupID;
        private long _firstApprovalGroupID;
        private long _secondApprovalGroupID;

        public Configuration()
        {
        }

        /// <summary>
        /// Indicates whether to copy the settings from the previous revision.
        /// </summary>
        public bool UsePreviousRevision
        {
            get { return _usePreviousRevision; }
            set { SetField( ref _usePreviousRevision, value ); }
        }

        /// <summary>
        /// Indicates if an existing reading group is selected instead of creating a new assignment.
        /// </summary>
        public bool UseGroup
        {
            get { return _useGroup; }
            set { SetField( ref _useGroup, value ); }
        }

        /// <summary>
        /// Indicates whether the important flag is set for the assignment.
        /// </summary>
        public bool Important
        {
            get { return _important; }
            set { SetField( ref _important, value ); }
        }

        /// <summary>
        /// If the select reading group option is chosen, this will be the reading group to use. 
        /// </summary>
        public long ReadingGroupID
        {
            get { return _readingGroupID; }
            set { SetField( ref _readingGroupID, value ); }
        }

        /// <summary>
        /// If the select reading group option is chosen, this will be the first approval group to use.
        /// </summary>
        public long FirstApprovalGroupID
        {
            get { return _firstApprovalGroupID; }
            set { SetField( ref _firstApprovalGroupID, value ); }
        }

        /// <summary>
        /// If the select reading group option is chosen, this will be the second approval group to use.
        /// </summary>
        public long SecondApprovalGroupID
        {
            get { return _secondApprovalGroupID; }
            set { SetField( ref _secondApprovalGroupID, value ); }
        }

        /// <summary>
        /// Decodes the three booleans from the FLAGS column, then copies each group number that the
        /// reader holds. A group number that is absent does not reset its property, so the property
        /// keeps whatever value it had before the call.
        /// </summary>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader )
        {
            VerifyArgumentNotNull( reader,
                nameof( reader ) );

            // The FLAGS column is read through the internal reader interface. The group numbers
            // below come from named values on the public reader.
            var flags = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader )
                .ReadColumn(
                    action.Columns.FLAGS );

            UsePreviousRevision = FlagUtility.IsFlagSet(
                    flags,
                    DatabaseFlags.ActionFlags.UsePrevRevision );
            UseGroup = FlagUtility.IsFlagSet(
                flags,
                DatabaseFlags.ActionFlags.UseGroup );
            Important = FlagUtility.IsFlagSet(
                flags,
                DatabaseFlags.ActionFlags.Important );

            // An absent value leaves ReadingGroupID as it was, not forced to 0.
            if( reader.TryGetValue(
                "ReadingGroupNum",
                out long readingGroupID ) )
            {
                ReadingGroupID = readingGroupID;
            }

            if( reader.TryGetValue(
                "FirstApprGroupNum",
                out long firstApprovalGroupID ) )
            {
                FirstApprovalGroupID = firstApprovalGroupID;
            }

            if( reader.TryGetValue(
                "SecondApprGroupNum",
                out long secondApprovalGroupID ) )
            {
                SecondApprovalGroupID = secondApprovalGroupID;
            }
        }

        /// <summary>
        /// Packs the three booleans into one long for the FLAGS column, then writes each group
        /// number only when it is nonzero.
        /// </summary>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer )
        {
            VerifyArgumentNotNull( writer,
                nameof( writer ) );

            var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );

            // The value starts at 0 and each SetFlag call sets or clears one bit. For example,
            // with only UseGroup true, the result has just the UseGroup bit set.
            var flags = (long)0;
            flags = FlagUtility.SetFlag( flags, DatabaseFlags.ActionFlags.UsePrevRevision, UsePreviousRevision );
            flags = FlagUtility.SetFlag( flags, DatabaseFlags.ActionFlags.UseGroup, UseGroup );
            flags = FlagUtility.SetFlag( flags, DatabaseFlags.ActionFlags.Important, Important );

            writerInternal.WriteColumn(
                action.Columns.FLAGS,
                flags );

            // Zero IDs are not written, so the store holds no entry for a group that was never
            // chosen.
            if( ReadingGroupID != 0 )
            {
                writer.Set(
                    "ReadingGroupNum",
                    ReadingGroupID );
            }

            if( FirstApprovalGroupID != 0 )
            {
                writer.Set(
                    "FirstApprGroupNum",
                    FirstApprovalGroupID );
            }

            if( SecondApprovalGroupID != 0 )
            {
                writer.Set(
                    "SecondApprGroupNum",
                    SecondApprovalGroupID );
            }
        }

        /// <summary>
        /// Fills the properties from a studio configuration. A missing Flags key is treated as 0,
        /// so all three booleans become false.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration )
        {
            VerifyArgumentNotNull( configuration,
                nameof( configuration ) );

            // Flags is set to 0 explicitly when the key is missing, so the three IsFlagSet calls
            // below always see a defined value.
            if( !configuration.TryGetValue(
                    TaskConfigurationConstants.Flags,
                    out long flags ) )
            {
                flags = 0;
            }
            UsePreviousRevision = FlagUtility.IsFlagSet(
                flags,
                DatabaseFlags.ActionFlags.UsePrevRevision );
            UseGroup = FlagUtility.IsFlagSet(
                flags,
                DatabaseFlags.ActionFlags.UseGroup );
            Important = FlagUtility.IsFlagSet(
                flags,
                DatabaseFlags.ActionFlags.Important );

            // The reading group is accepted when its item ID is not IsNone. The approval groups
            // below instead require an ID greater than 0.
            if( configuration.TryGetValue(
                    TaskConfigurationConstants.ReadingGroupID,
                    out IItemID? readingGroup ) &&
                !readingGroup.IsNone )
            {
                ReadingGroupID = readingGroup.ID;
            }

            // An approval group whose ID is 0 or negative leaves FirstApprovalGroupID unchanged.
            if( configuration.TryGetValue(
                    TaskConfigurationConstants.FirstApprovalGroupID,
                    out IItemID? firstApprovalGroup ) &&
                firstApprovalGroup.ID > 0 )
            {
                FirstApprovalGroupID = firstApprovalGroup.ID;
            }

            if( configuration.TryGetValue(
                    TaskConfigurationConstants.SecondApprovalGroupID,
                    out IItemID? secondApprovalGroup ) &&
                secondApprovalGroup.ID > 0 )
            {
                SecondApprovalGroupID = secondApprovalGroup.ID;
            }
        }

        /// <summary>
        /// Writes the booleans as one Flags value and the group IDs as typed item IDs built through
        /// ctx.ItemID. The reading group key is written only for a nonzero ID.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration )
        {
            VerifyArgumentNotNull( ctx, nameof( ctx ) );
            VerifyArgumentNotNull( configuration,
                nameof( configuration ) );

            var flags = (long)0;
            flags = FlagUtility.SetFlag( flags, DatabaseFlags.ActionFlags.UsePrevRevision, UsePreviousRevision );
            flags = FlagUtility.SetFlag( flags, DatabaseFlags.ActionFlags.UseGroup, UseGroup );
            flags = FlagUtility.SetFlag( flags, DatabaseFlags.ActionFlags.Important, Important );

            configuration.Set(
                TaskConfigurationConstants.Flags,
                flags );
            if( ReadingGroupID != 0 )
            {
                configuration.Set(
                    TaskConfigurationConstants.ReadingGroupID,
                    ctx.ItemID.Create(
                        IDType.ReadingGroup,
                        ReadingGroupID ) );
            }
            // Unlike the reading group, both approval group keys are always set, even when the ID
            // is 0. Each gets an ApprovalGroup item ID created from whatever value the property
            // holds.
            configuration.Set(
                TaskConfigurationConstants.FirstApprovalGroupID,
                ctx.ItemID.Create(
                    IDType.ApprovalGroup,
                    FirstApprovalGroupID ) );
            configuration.Set(
                TaskConfigurationConstants.SecondApprovalGroupID,
                ctx.ItemID.Create(
                    IDType.ApprovalGroup,
                    SecondApprovalGroupID ) );
        }
    }
}
