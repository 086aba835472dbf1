using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;


namespace Meldanix.Workflow.Tasks.Actions.CopyKeywordRecord
{
    /// <summary>
    /// This is the standard class required for task configurations - all task types must have an instance of 
    /// TaskConfiguration. This will be contained inside the root task class with all other task type specific
    /// information
    /// </summary>
    [DataContract( Name = "CopyKeywordRecordTask", Namespace = "" )]
    public class TaskConfiguration : KeywordRecordTaskConfigurationBase
    {
        /// <summary>
        /// The id of the keyword record that is to be copied from.
        /// </summary>
        public long SourceKeyRecordID
        {
            get { return _sourceKeyRecordID; }
            set { SetField( ref _sourceKeyRecordID, value ); }
        }

        /// <summary>
        /// The criteria to use for searching.
        /// </summary>
        public SearchCriteria SearchCriteria
        {
            get { return _searchCriteria; }
            set { SetField( ref _searchCriteria, value ); }
        }

        /// <summary>
        /// The id of the keyword record that is to be copied to.
        /// </summary>
        public long DestinationKeyRecordID
        {
            get { return _destinationKeyRecordID; }
            set { SetField( ref _destinationKeyRecordID, value ); }
        }

        /// <summary>
        /// The keyword values for the source keyword record or the ones used for searching.
        /// </summary>
        public IEnumerable<KeywordValueSetting> KeywordValueSettings
        {
            get { return _keywordValueSettings; }
            set { SetField( ref _keywordValueSettings, value ); }
        }

        /// <summary>
        /// This is simply a mapping of the keywords to be copied or replaced.
        /// </summary>
        public IEnumerable<KeywordMapping> KeywordMappings
        {
            get { return _keywordMappings; }
            set { SetField( ref _keywordMappings, value ); }
        }

        #region Base method overrides
        
        /// <summary>
        /// This is where the data is converted into our task configuration
        /// </summary>
        /// <param name="ctx"> Item ID serialization use object</param>
        /// <param name="reader"> read data from the task configuration</param>
        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, "reader" );

            IItemID item;
            // Keys missing from the store leave the defaults in place: -1 for the record IDs and
            // the default SearchCriteria.
            if ( reader.TryGetValue( "SourceKeyRecordID", out item ) )
            {
                SourceKeyRecordID = item.ID;
            }

            long searchCriteria;
            if ( reader.TryGetValue( "SearchCriteria", out searchCriteria ) )
            {
                // The stored number is cast to SearchCriteria without range checking.
                SearchCriteria = ( SearchCriteria ) searchCriteria;
            }

            IItemID destItem;
            if ( reader.TryGetValue( "DestinationKeyRecordID", out destItem ) )
            {
                DestinationKeyRecordID = destItem.ID;
            }

            // Both lists are always replaced by what the base helpers read, whether or not
            // anything was stored.
            KeywordValueSettings = DatabaseReadSearchCriteria( reader );

            KeywordMappings = DatabaseReadKeywordValueMappings( reader );
        }

        /// <summary>
        /// This is called when our data needs to be serialized into the task configuration
        /// </summary>
        /// <param name="ctx"> Item ID serialization use object</param>
        /// <param name="writer"> the object to write our data to.</param>
        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, "writer" );

            // Record IDs of zero or less, including the default -1, are treated as unset and not
            // written, so they read back as -1.
            if ( SourceKeyRecordID > 0 )
            {
                writer.Set( "SourceKeyRecordID", IDType.KeywordRecordType, SourceKeyRecordID );
            }

            // SearchCriteria is always written, even when it holds its default value.
            writer.Set( "SearchCriteria", ( long ) SearchCriteria );

            if ( DestinationKeyRecordID > 0 )
            {
                writer.Set( "DestinationKeyRecordID", IDType.KeywordRecordType, DestinationKeyRecordID );
            }

            DatabaseWriteSearchCriteria( writer, KeywordValueSettings );

            DatabaseWriteKeywordValueMappings( writer, KeywordMappings );
        }
        #endregion
        private SearchCriteria _searchCriteria;
        /// <summary>
        /// -1 marks "no record chosen"; the write path skips any ID that is not positive.
        /// </summary>
        private long _sourceKeyRecordID = -1;
        private long _destinationKeyRecordID = -1;
        /// <summary>
        /// Starts empty rather than null, so callers can enumerate it before any read.
        /// </summary>
        private IEnumerable<KeywordValueSetting> _keywordValueSettings = Enumerable.Empty<KeywordValueSetting>();
        private IEnumerable<KeywordMapping> _keywordMappings = Enumerable.Empty<KeywordMapping>();
    }
}
