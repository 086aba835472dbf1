/*
 * Holds a keyset ID, a secondary keyword type ID and two options, and moves them between the
 * stored form and the Studio form. The stored form is split. The keyset ID and the options go into
 * action table columns through the internal reader and writer, with the options packed into FLAGS
 * bits. The secondary key goes in as the named value "SecondKeyTypeNum". The Studio form uses item
 * IDs for both IDs and plain booleans for the options. For the secondary key, zero maps to the
 * None item in both directions.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.AutofillKeywordSet
{
    public class TaskConfiguration: TaskConfigurationBase
    {
        private long _keySetId;
        private long _secondKeyTypeId;
        private bool _addNewSecondaryValues;
        private bool _promptUser;

        public TaskConfiguration()
        {
        }

        public long KeySetID
        {
            get { return _keySetId; }
            set { this.SetField( ref _keySetId, value ); }
        }

        public long SecondaryKey
        {
            get { return _secondKeyTypeId; }
            set { this.SetField( ref _secondKeyTypeId, value ); }
        }

        public bool AddNewSecondaryValues
        {
            get { return _addNewSecondaryValues; }
            set { this.SetField( ref _addNewSecondaryValues, value ); }
        }

        public bool PromptUser
        {
            get { return _promptUser; }
            set { this.SetField( ref _promptUser, value ); }
        }

        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, nameof(reader) );

            // Column access is only available through the internal reader interface, so the plain
            // reader is converted first.
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader );

            long keyset = internalReader.ReadColumn<long>( action.Columns.NOTETYPENUM );
            // Only a positive column value replaces KeySetID; zero or negative keeps the current
            // value.
            if( keyset > 0 )
                {
                KeySetID = keyset;
                }

            long flags = internalReader.ReadColumn<long>( action.Columns.FLAGS );
            // The options reuse existing flag bits: DisplaySeparate holds AddNewSecondaryValues
            // and UseCurrentDate holds PromptUser. For example, a FLAGS value with only
            // DisplaySeparate set gives AddNewSecondaryValues true and PromptUser false.
            AddNewSecondaryValues = flags.IsFlagSet( ActionFlags.DisplaySeparate );
            PromptUser = flags.IsFlagSet( ActionFlags.UseCurrentDate );

            // A missing value becomes zero, the same value ConvertToStudio maps to None.
            if( !reader.TryGetValue( "SecondKeyTypeNum", out long secondaryKeyNumber ) )
                {
                secondaryKeyNumber = 0;
                }

            SecondaryKey = secondaryKeyNumber;
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, nameof(writer) );

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );

            // Written even when zero, while ReadOverride ignores non-positive values on the way
            // back.
            internalWriter.WriteColumn( action.Columns.NOTETYPENUM, KeySetID );

            // The flags are rebuilt from zero, so only these two bits are written, and no other
            // bit from an earlier read is carried over.
            long flags = 0;
            flags = flags.SetFlag( ActionFlags.DisplaySeparate, AddNewSecondaryValues );
            flags = flags.SetFlag( ActionFlags.UseCurrentDate, PromptUser );
            internalWriter.WriteColumn( action.Columns.FLAGS, flags );

            // The key must match the literal read in ReadOverride.
            writer.Set( "SecondKeyTypeNum", SecondaryKey );
        }

        protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( configuration, nameof(configuration) );

            // A missing keyset key leaves KeySetID unchanged.
            if( configuration.TryGetValue( TaskConfigurationConstants.KeySetID, out IItemID keySet ) )
                {
                KeySetID = keySet.ID;
                }

            // A missing key and the None item both give zero, which mirrors ConvertToStudio.
            if( configuration.TryGetValue( TaskConfigurationConstants.SecondaryKey, out IItemID secondaryKey ) && !secondaryKey.IsNone )
                {
                SecondaryKey = secondaryKey.ID;
                }
            else
                {
                SecondaryKey = 0;
                }

            bool addNewSecondaryValues = false;
            // The returned bool is not checked, so the property is set from the out value either
            // way.
            configuration.TryGetValue( TaskConfigurationConstants.AddNewSecondaryValues, out addNewSecondaryValues );
            AddNewSecondaryValues = addNewSecondaryValues;

            bool promptUser = false;
            configuration.TryGetValue( TaskConfigurationConstants.PromptUser, out promptUser );
            PromptUser = promptUser;
        }

        protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( ctx, nameof( ctx ) );
            Guard.VerifyArgumentNotNull( configuration, nameof(configuration) );

            // A zero keyset leaves the key unset, unlike the secondary key, where zero is sent as
            // None.
            if( KeySetID != 0 )
                {
                configuration.Set( TaskConfigurationConstants.KeySetID, ctx.ItemID.Create(IDType.Keyset, KeySetID) );
                }

            if( SecondaryKey == 0 )
                {
                configuration.Set( TaskConfigurationConstants.SecondaryKey, ctx.ItemID.None );
                }
            else
                {
                configuration.Set( TaskConfigurationConstants.SecondaryKey, ctx.ItemID.Create(IDType.KeywordType, SecondaryKey) );
                }

            configuration.Set( TaskConfigurationConstants.AddNewSecondaryValues, AddNewSecondaryValues );
            configuration.Set( TaskConfigurationConstants.PromptUser, PromptUser );
        }

        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// Each key string equals its property name through nameof.
            /// </summary>
            public const string KeySetID = nameof(KeySetID);
            public const string SecondaryKey = nameof(SecondaryKey);
            public const string AddNewSecondaryValues = nameof(AddNewSecondaryValues);
            public const string PromptUser = nameof(PromptUser);
        }
    }
}
