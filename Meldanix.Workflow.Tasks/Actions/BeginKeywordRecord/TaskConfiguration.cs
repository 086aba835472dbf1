/*
 * Holds the settings for a task that begins a keyword record. The record type comes either from a
 * fixed type ID or from a named property. ReadOverride and WriteOverride move these settings to
 * and from stored form: the ID goes in the NOTETYPENUM column and the name under the
 * "PropertyName" key. The two Convert overrides exchange the same settings with a Studio
 * configuration, using the nested constants as keys. IsKwtRecordFromProp chooses which of the two
 * sources is written or exported. The other source keeps its in-memory value but is not saved.
 */
using System;
using Meldanix.Workflow.Configuration;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.BeginKeywordRecord
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Mode flag that selects which of the next two fields the write and export methods
        /// persist.
        /// </summary>
        private bool _isKwtRecordFromProp;
        private long _keywordRecordTypeID;
        private string _kwtRecordPropertyName;


        public TaskConfiguration()
        {
        }


        public bool IsKwtRecordFromProp
        {
            get { return _isKwtRecordFromProp; }
            set { this.SetField( ref _isKwtRecordFromProp, value ); }
        }

        public long KeywordRecordTypeID
        {
            get { return _keywordRecordTypeID; }
            set { this.SetField( ref _keywordRecordTypeID, value ); }
        }

        public string KwtRecordPropertyName
        {
            get { return _kwtRecordPropertyName; }
            set { this.SetField( ref _kwtRecordPropertyName, value ); }
        }

        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, nameof(reader) );

            // The type ID comes from a database column through the internal reader, while the mode
            // and name come from a keyed value.
            long recordTypeNum = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader )
                .ReadColumn<long>( action.Columns.NOTETYPENUM );

            // A record type of 0 or below leaves the property untouched instead of setting it.
            if( recordTypeNum > 0 )
                {
                KeywordRecordTypeID = recordTypeNum;
                }

            // Whether the "PropertyName" value is present decides the mode. An empty stored name
            // still means from-property mode.
            if( reader.TryGetValue( "PropertyName", out string kwtRecCreationPropName ) )
                {
                IsKwtRecordFromProp = true;
                // A null stored value becomes empty, so after a from-property read the name is
                // never null.
                KwtRecordPropertyName = kwtRecCreationPropName ?? String.Empty;
                }
            else
                {
                // Only the flag is cleared. A previously held property name stays in memory, but
                // WriteOverride no longer writes it.
                IsKwtRecordFromProp = false;
                }
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, nameof(writer) );

            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );

            // Only one source is written. In property mode the type ID is not written, and a type
            // ID of 0 or below writes nothing.
            if( IsKwtRecordFromProp )
                {
                // ReadOverride tests for this same key, so writing it restores property mode on
                // the next read.
                writer.Set( "PropertyName", KwtRecordPropertyName );
                }
            else if( KeywordRecordTypeID > 0 )
                {
                internalWriter.WriteColumn( action.Columns.NOTETYPENUM, KeywordRecordTypeID );
                }
        }

        protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( configuration, nameof(configuration) );

            // Each key is optional, and a missing key leaves the current value in place. The flag
            // is read independently of the other two keys, so all three can change in one call.
            if( configuration.TryGetValue( TaskConfigurationConstants.IsKwtRecordFromProp, out bool isKwtRecFromProp ) )
                {
                IsKwtRecordFromProp = isKwtRecFromProp;
                }

            // A present keyword record type replaces the ID even when its ID is 0.
            if( configuration.TryGetValue( TaskConfigurationConstants.KeywordRecordTypeID, out IItemID keywordRecType ) )
                {
                KeywordRecordTypeID = keywordRecType.ID;
                }

            if( configuration.TryGetValue( TaskConfigurationConstants.KwtRecordPropertyName, out string recTypePropName ) )
                {
                KwtRecordPropertyName = recTypePropName;
                }
        }

        protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            // ctx must not be null because the ID branch builds its item ID through ctx.ItemID.
            Guard.VerifyArgumentNotNull( ctx, nameof( ctx ) );
            Guard.VerifyArgumentNotNull( configuration, nameof(configuration) );

            configuration.Set( TaskConfigurationConstants.IsKwtRecordFromProp, IsKwtRecordFromProp );

            // Only the setting of the active mode is exported. The other key is left unset.
            if( IsKwtRecordFromProp )
                {
                configuration.Set( TaskConfigurationConstants.KwtRecordPropertyName, KwtRecordPropertyName ?? String.Empty );
                }
            else
                {
                // Unlike WriteOverride, an ID of 0 is still exported here, wrapped as a keyword
                // record type item with ID 0.
                configuration.Set( TaskConfigurationConstants.KeywordRecordTypeID, ctx.ItemID.Create( IDType.KeywordRecordType, KeywordRecordTypeID ) );
                }
        }

        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// nameof yields the text of the name, such as "IsKwtRecordFromProp", so renaming one
            /// of these constants changes the Studio key.
            /// </summary>
            public const string IsKwtRecordFromProp = nameof(IsKwtRecordFromProp);
            public const string KeywordRecordTypeID = nameof(KeywordRecordTypeID);
            public const string KwtRecordPropertyName = nameof(KwtRecordPropertyName);
        }
    }
}
