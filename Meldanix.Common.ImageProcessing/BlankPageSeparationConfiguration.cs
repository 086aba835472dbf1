using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for detecting blank pages and separating documents on them
    /// </summary>
    [DataContract]
    public class BlankPageSeparationConfiguration : ImageProcessorConfiguration
    {
        private bool _separateDocuments;
        private bool _suppressBlankPages;
        private bool _deleteBlankPages;
        private long _fileSizeThreshold;

        /// <summary>
        /// Creates a new instance of <see cref="BlankPageSeparationConfiguration"/>
        /// </summary>
        public BlankPageSeparationConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_BLANK_PAGE_SEPARATION");

        /// <summary>
        /// True when a blank page starts a new document
        /// </summary>
        [DataMember]
        public bool SeparateDocuments
        {
            get => _separateDocuments;
            set => SetProperty(ref _separateDocuments, value, nameof(SeparateDocuments));
        }

        /// <summary>
        /// True when blank pages are kept but suppressed
        /// </summary>
        [DataMember]
        public bool SuppressBlankPages
        {
            get => _suppressBlankPages;
            set => SetProperty(ref _suppressBlankPages, value, nameof(SuppressBlankPages));
        }

        /// <summary>
        /// True when blank pages are deleted
        /// </summary>
        [DataMember]
        public bool DeleteBlankPages
        {
            get => _deleteBlankPages;
            set => SetProperty(ref _deleteBlankPages, value, nameof(DeleteBlankPages));
        }

        /// <summary>
        /// The file size at or below which a page counts as blank
        /// </summary>
        [DataMember]
        public long FileSizeThreshold
        {
            get => _fileSizeThreshold;
            set => SetProperty(ref _fileSizeThreshold, value, nameof(FileSizeThreshold));
        }
    }
}
