using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for converting each page of a document to a TIFF file
    /// </summary>
    [DataContract]
    public class ConvertToTiffPerPageConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="ConvertToTiffPerPageConfiguration"/>
        /// </summary>
        public ConvertToTiffPerPageConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_CONVERT_TO_TIFF_PER_PAGE");

        /// <inheritdoc/>
        public override bool IsDocumentLevelProcessor => true;
    }
}
