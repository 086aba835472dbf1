using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for straightening a skewed image
    /// </summary>
    [DataContract]
    public class AutoDeskewConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="AutoDeskewConfiguration"/>
        /// </summary>
        public AutoDeskewConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_AUTO_DESKEW");
    }
}
