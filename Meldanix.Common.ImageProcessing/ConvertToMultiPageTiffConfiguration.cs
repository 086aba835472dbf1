using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for converting a document's pages to one multi-page TIFF file
    /// </summary>
    [DataContract]
    public class ConvertToMultiPageTiffConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="ConvertToMultiPageTiffConfiguration"/>
        /// </summary>
        public ConvertToMultiPageTiffConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_CONVERT_TO_MULTIPAGE_TIFF");

        /// <inheritdoc/>
        public override bool IsDocumentLevelProcessor => true;
    }
}
