using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for converting a document's file to an image file
    /// </summary>
    [DataContract]
    public class ConvertToImageConfiguration : ImageProcessorConfiguration
    {
        private bool _pdfOnly;
        private bool _deleteOriginalRendition;
        private bool _forceBitonal;

        /// <summary>
        /// Creates a new instance of <see cref="ConvertToImageConfiguration"/>
        /// </summary>
        public ConvertToImageConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_CONVERT_TO_IMAGE");

        /// <inheritdoc/>
        public override bool IsDocumentLevelProcessor => true;

        /// <summary>
        /// True when only PDF documents are converted (deprecated)
        /// </summary>
        [DataMember]
        public bool PdfOnly
        {
            get => _pdfOnly;
            set => SetProperty(ref _pdfOnly, value, nameof(PdfOnly));
        }

        /// <summary>
        /// True when the original rendition is deleted rather than kept as a rendition
        /// </summary>
        [DataMember]
        public bool DeleteOriginalRendition
        {
            get => _deleteOriginalRendition;
            set => SetProperty(ref _deleteOriginalRendition, value, nameof(DeleteOriginalRendition));
        }

        /// <summary>
        /// True when the converted pages are forced to black and white
        /// </summary>
        [DataMember]
        public bool ForceBitonal
        {
            get => _forceBitonal;
            set => SetProperty(ref _forceBitonal, value, nameof(ForceBitonal));
        }
    }
}
