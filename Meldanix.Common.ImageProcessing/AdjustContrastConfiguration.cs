using System.Runtime.Serialization;
using System.Text;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for adjusting the contrast of an image 
    /// </summary>
    [DataContract]
    public class AdjustContrastConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Both default to 0, and neither setter bounds its value, so negative adjustments are
        /// stored as given.
        /// </summary>
        private int _contrast;
        /// <summary>
        /// Each is a separate data member, so either can be absent from a payload and then stays 0,
        /// since deserialization skips the constructor.
        /// </summary>
        private int _brightness;

        /// <summary>
        /// Creates a new instance of <see cref="AdjustContrastConfiguration"/>
        /// </summary>
        public AdjustContrastConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_OS_ADJUST_CONTRAST");

        /// <summary>
        /// An int indicating the amount to adjust the contrast of the image
        /// </summary>
        [DataMember]
        public int Contrast
        {
            get => _contrast;
            set => SetProperty(ref _contrast, value, nameof(Contrast));
        }

        /// <summary>
        /// An int indicating the amount to adjust the brightness of the image
        /// </summary>
        [DataMember]
        public int Brightness
        {
            get => _brightness;
            set => SetProperty(ref _brightness, value, nameof(Brightness));
        }

        private void Invariants()
        {
            // do nothing 
        }
    }
}
