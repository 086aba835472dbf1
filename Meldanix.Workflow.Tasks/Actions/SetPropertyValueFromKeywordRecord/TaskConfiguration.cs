using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.SetPropertyValueFromKeywordRecord
{
    /// <summary>
    /// This represents the task configuration settings
    /// </summary>
    public class TaskConfiguration : KeywordRecordTaskConfigurationBase
    {
        /// <summary>
        /// Starts at -1 rather than 0. WriteOverride skips ids of zero or less, so either one means
        /// no record is chosen.
        /// </summary>
        private long _searchKeyRecordID = -1L;
        private SearchCriteria _searchCriteria = default;
        private string? _propertyName = default;
        private long _keywordTypeID = default;
        private bool _setPropToAll = default;
        /// <summary>
        /// Starts empty rather than null, so writing a new instance passes an empty sequence to
        /// DatabaseWriteSearchCriteria.
        /// </summary>
        private IEnumerable<KeywordValueSetting> _keywordValueSettings = Enumerable.Empty<KeywordValueSetting>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Represents the search key record ID
        /// </summary>
        public long SearchKeyRecordID
        {
            get => _searchKeyRecordID;
            set => SetField(ref _searchKeyRecordID, value);
        }

        /// <summary>
        /// Represents the search criteria
        /// </summary>
        public SearchCriteria SearchCriteria
        {
            get => _searchCriteria;
            set => SetField(ref _searchCriteria, value);
        }

        /// <summary>
        /// Represents the name of the property to set in the document
        /// </summary>
        public string? PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        /// <summary>
        /// Represents the keyword type id to use to get the first result from the keyword record.
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }

        /// <summary>
        /// Represents whether the property value is set if keyword value does not already exist in the document.
        /// </summary>
        public bool SetPropToAll
        {
            get => _setPropToAll;
            set => SetField(ref _setPropToAll, value);
        }

        /// <summary>
        /// Represents a list of key value pairs to use when the SearchCriteria is set to other than Address or Addresses
        /// </summary>
        public IEnumerable<KeywordValueSetting> KeywordValueSettings
        {
            get => _keywordValueSettings;
            set => SetField(ref _keywordValueSettings, value);
        }

        /// <inheritdoc/>
        protected override void ReadOverride(Configuration.ITaskConfigurationSerializationContext? ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            if (reader.TryGetValue("SearchKeyRecordID", out IItemID? searchKeyRecordID))
            {
                SearchKeyRecordID = searchKeyRecordID!.ID;
            }

            if (reader.TryGetValue("SearchCriteria", out long searchCriteriaNumber))
            {
                // The stored number is cast straight to the enum without a range check.
                SearchCriteria = (SearchCriteria)searchCriteriaNumber;
            }

            if (reader.TryGetValue("PropertyName", out string? propertyName))
            {
                PropertyName = propertyName;
            }

            if (reader.TryGetValue("KeywordTypeID", out IItemID? keywordTypeID))
            {
                KeywordTypeID = keywordTypeID!.ID;
            }

            if (reader.TryGetValue("SetPropertyToAll", out long setPropertyToAllNumber))
            {
                SetPropToAll = setPropertyToAllNumber != 0L;
            }

            // This runs on every read, so settings left from an earlier read are always replaced.
            KeywordValueSettings = DatabaseReadSearchCriteria(reader);
        }

        /// <inheritdoc/>
        protected override void WriteOverride(Configuration.ITaskConfigurationSerializationContext? ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            if (SearchKeyRecordID > 0L)
            {
                writer.Set("SearchKeyRecordID", IDType.KeywordRecordType, SearchKeyRecordID);
            }

            // Always written, even at the enum's default, so a read returns the criteria that was
            // written.
            writer.Set("SearchCriteria", (long)SearchCriteria);

            if (!string.IsNullOrWhiteSpace(PropertyName))
            {
                writer.Set("PropertyName", PropertyName);
            }

            // Any nonzero keyword type is written, including negative ones, unlike the record id,
            // which must be positive.
            if (KeywordTypeID != 0L)
            {
                writer.Set("KeywordTypeID", IDType.KeywordType, KeywordTypeID);
            }

            //We want to save this value even if false
            writer.Set("SetPropertyToAll", SetPropToAll ? 1 : 0);

            DatabaseWriteSearchCriteria(writer, KeywordValueSettings);
        }
    }
}
