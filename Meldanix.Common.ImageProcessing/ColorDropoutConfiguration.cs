using System.Runtime.Serialization;
using System.Drawing;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for dropping a range of colors out of an image
    /// </summary>
    [DataContract]
    public class ColorDropoutConfiguration : ImageProcessorConfiguration
    {
        private Color _lowColor;
        private Color _highColor;
        private Color _targetColor;

        /// <summary>
        /// Creates a new instance of <see cref="ColorDropoutConfiguration"/>
        /// </summary>
        public ColorDropoutConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_COLOR_DROPOUT");

        /// <summary>
        /// The lower end of the color range to drop out
        /// </summary>
        [DataMember]
        public Color LowColor
        {
            get => _lowColor;
            set => SetProperty(ref _lowColor, value, nameof(LowColor));
        }

        /// <summary>
        /// The upper end of the color range to drop out
        /// </summary>
        [DataMember]
        public Color HighColor
        {
            get => _highColor;
            set => SetProperty(ref _highColor, value, nameof(HighColor));
        }

        /// <summary>
        /// The color the dropped-out pixels become (black or white)
        /// </summary>
        [DataMember]
        public Color TargetColor
        {
            get => _targetColor;
            set => SetProperty(ref _targetColor, value, nameof(TargetColor));
        }
    }
}
