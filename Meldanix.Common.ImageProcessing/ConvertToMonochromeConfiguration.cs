using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for converting an image to black and white
    /// </summary>
    [DataContract]
    public class ConvertToMonochromeConfiguration : ImageProcessorConfiguration
    {
        private DitheringType _ditheringType;
        private int? _threshold;

        /// <summary>
        /// Creates a new instance of <see cref="ConvertToMonochromeConfiguration"/>
        /// </summary>
        public ConvertToMonochromeConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_CONVERT_TO_MONOCHROME");

        /// <summary>
        /// The dithering used to reduce the image to black and white
        /// </summary>
        [DataMember]
        public DitheringType DitheringType
        {
            get => _ditheringType;
            set => SetProperty(ref _ditheringType, value, nameof(DitheringType));
        }

        /// <summary>
        /// The threshold for Threshold dithering; null for every other dithering type
        /// </summary>
        [DataMember]
        public int? Threshold
        {
            get => _threshold;
            set => SetProperty(ref _threshold, value, nameof(Threshold));
        }
    }
}
