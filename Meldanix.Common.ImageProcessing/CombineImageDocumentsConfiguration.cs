using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for combining image documents into one document
    /// </summary>
    [DataContract]
    public class CombineImageDocumentsConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="CombineImageDocumentsConfiguration"/>
        /// </summary>
        public CombineImageDocumentsConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_COMBINE_IMAGE_DOCUMENTS");

        /// <inheritdoc/>
        public override bool IsDocumentLevelProcessor => true;
    }
}
