using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Rules.CompareKeyRecordsForThisAndRelItem
{
    /// <summary>
    /// The type specific task configurations for CompareKeyRecordsForThisAndRelItem
    /// </summary>
    public class TaskConfiguration : KeywordRecordTaskConfigurationBase
    {
        private KeyRecordComparisonMode _comparisonMode;
        /// <summary>
        /// -1 marks an unset record; write stores only IDs above zero, so any ID of zero or less is
        /// left out of the stored configuration.
        /// </summary>
        private long _sourceKeyRecordID = -1;
        private long _destinationKeyRecordID = -1;
        /// <summary>
        /// Starts empty rather than null so writing a new configuration has a mapping sequence to
        /// pass on.
        /// </summary>
        private IEnumerable<KeywordMapping> _keywordMappings = Enumerable.Empty<KeywordMapping>();

        /// <summary>Gets or sets the <see cref="KeyRecordComparisonMode"/> to use for the comparison</summary>
        public KeyRecordComparisonMode ComparisonMode
        {
            get => _comparisonMode;
            set => SetField(ref _comparisonMode, value);
        }

        /// <summary>Gets or sets a value indicating the Source keyword record item id</summary>
        public long SourceKeyRecordID
        {
            get => _sourceKeyRecordID;
            set => SetField(ref _sourceKeyRecordID, value);
        }

        /// <summary>Gets or sets a value indicating the Destination keyword record item id</summary>
        public long DestinationKeyRecordID
        {
            get => _destinationKeyRecordID;
            set => SetField(ref _destinationKeyRecordID, value);
        }

        /// <summary>Gets or sets the <see cref="T:KeywordMapping">Mappings</see> to use for the comparison</summary>
        public IEnumerable<KeywordMapping> KeywordMappings
        {
            get => _keywordMappings;
            set => SetField(ref _keywordMappings, value);
        }

        /// <summary>Read the task type specific configuration from the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="reader">The reader of configuration from the back end data format</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Each key is read only when present, so a missing key keeps the current value, -1 for
            // both record IDs.
            if (reader.TryGetValue("ComparisonMode", out long comparisonModeValue))
            {
                ComparisonMode = (KeyRecordComparisonMode) comparisonModeValue;
            }

            if (reader.TryGetValue("SourceKeyRecordID", out IItemID sourceKeyRecordID))
            {
                SourceKeyRecordID = sourceKeyRecordID.ID;
            }
            if (reader.TryGetValue("DestinationKeyRecordID", out IItemID destinationKeyRecordID))
            {
                DestinationKeyRecordID = destinationKeyRecordID.ID;
            }

            // Unlike the other fields, the mappings are always replaced by what the reader
            // returns.
            KeywordMappings = DatabaseReadKeywordValueMappings(reader);
        }

        /// <summary>Write the task type specific configuration to the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="writer">The writer for configuration in the back end data format</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            writer.Set("ComparisonMode", (long) ComparisonMode);

            // Only positive IDs are written, so -1 or 0 round-trips as a missing key and reads
            // back as the current value.
            if (SourceKeyRecordID > 0)
            {
                writer.Set("SourceKeyRecordID", IDType.KeywordRecordType, SourceKeyRecordID);
            }
            if (DestinationKeyRecordID > 0)
            {
                writer.Set("DestinationKeyRecordID", IDType.KeywordRecordType, DestinationKeyRecordID);
            }

            DatabaseWriteKeywordValueMappings(writer, KeywordMappings);
        }
    }
}
