using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for bursting documents into one document a page
    /// </summary>
    [DataContract]
    public class BurstDocumentsToSinglePagesConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="BurstDocumentsToSinglePagesConfiguration"/>
        /// </summary>
        public BurstDocumentsToSinglePagesConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_BURST_DOCUMENTS_TO_SINGLE_PAGES");

        /// <inheritdoc/>
        public override bool IsDocumentLevelProcessor => true;
    }
}
