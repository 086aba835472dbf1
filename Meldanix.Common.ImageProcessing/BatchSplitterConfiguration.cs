using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for splitting a batch into smaller batches
    /// </summary>
    [DataContract]
    public class BatchSplitterConfiguration : ImageProcessorConfiguration
    {
        private int _documentsPerBatch;
        private long _commonKeywordTypeID;

        /// <summary>
        /// Creates a new instance of <see cref="BatchSplitterConfiguration"/>
        /// </summary>
        public BatchSplitterConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_BATCH_SPLITTER");

        /// <inheritdoc/>
        public override bool IsDocumentLevelProcessor => true;

        /// <summary>
        /// The number of documents per batch, when the split is by count
        /// </summary>
        [DataMember]
        public int DocumentsPerBatch
        {
            get => _documentsPerBatch;
            set => SetProperty(ref _documentsPerBatch, value, nameof(DocumentsPerBatch));
        }

        /// <summary>
        /// The keyword type whose value decides the split, when the split is by keyword value
        /// </summary>
        [DataMember]
        public long CommonKeywordTypeID
        {
            get => _commonKeywordTypeID;
            set => SetProperty(ref _commonKeywordTypeID, value, nameof(CommonKeywordTypeID));
        }
    }
}
