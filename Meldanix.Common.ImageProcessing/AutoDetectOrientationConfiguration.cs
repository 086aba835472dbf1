using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for detecting a page's orientation and turning it upright
    /// </summary>
    [DataContract]
    public class AutoDetectOrientationConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="AutoDetectOrientationConfiguration"/>
        /// </summary>
        public AutoDetectOrientationConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_AUTO_DETECT_ORIENTATION");
    }
}
