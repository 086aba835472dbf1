/*
 * Configures deleting keyword records. It holds an optional keyword record type to search, a
 * SearchCriteria mode and a sequence of keyword value settings. The record ID and the mode are
 * moved through named values, while the settings are read and written by
 * DatabaseReadSearchCriteria and DatabaseWriteSearchCriteria from the base class.
 */
namespace Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord
{
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;

    public class TaskConfiguration : KeywordRecordTaskConfigurationBase
    {
        /// <summary>
        /// The configuration keys the studio side reads and writes.
        /// </summary>
        public const string ConfigSearchKeyRecordID = TaskConfigurationConstants.SearchKeyRecordID;
        public const string ConfigSearchCriteria = TaskConfigurationConstants.SearchCriteria;

        private SearchCriteria _searchCriteria;
        /// <summary>
        /// -1 stands for no record type, and WriteOverride stores only IDs above 0. The empty
        /// sequence keeps KeywordValueSettings non-null before the first read.
        /// </summary>
        private long _searchKeyRecordID = -1L;
        private IEnumerable<KeywordValueSetting> _keywordValueSettings = Enumerable.Empty<KeywordValueSetting>();

        public TaskConfiguration()
        {
        }

        public long SearchKeyRecordID
        {
            get { return _searchKeyRecordID; }
            set { this.SetField(ref _searchKeyRecordID, value); }
        }

        public SearchCriteria SearchCriteria
        {
            get { return _searchCriteria; }
            set { this.SetField(ref _searchCriteria, value); }
        }

        public IEnumerable<KeywordValueSetting> KeywordValueSettings
        {
            get { return _keywordValueSettings; }
            set { this.SetField(ref _keywordValueSettings, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Absent keys leave SearchKeyRecordID and SearchCriteria unchanged, while
            // KeywordValueSettings is replaced on every read by what the base class returns.
            if (reader.TryGetValue(TaskConfigurationConstants.SearchKeyRecordID, out IItemID keyRecordID))
            {
                this.SearchKeyRecordID = keyRecordID.ID;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.SearchCriteria, out long criteria))
            {
                // The stored long is cast to SearchCriteria without a range check.
                this.SearchCriteria = (SearchCriteria)criteria;
            }

            this.KeywordValueSettings = DatabaseReadSearchCriteria(reader);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            if (this.SearchKeyRecordID > 0L)
            {
                writer.Set(TaskConfigurationConstants.SearchKeyRecordID, IDType.KeywordRecordType, this.SearchKeyRecordID);
            }

            // The mode is written on every save as its numeric value, even when the record ID is
            // skipped.
            writer.Set(TaskConfigurationConstants.SearchCriteria, (long)this.SearchCriteria);

            DatabaseWriteSearchCriteria(writer, this.KeywordValueSettings);
        }
    }
}
