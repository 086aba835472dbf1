using System.Runtime.Serialization;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for rotating an image
    /// </summary>
    [DataContract]
    public class RotateConfiguration : ImageProcessorConfiguration
    {
        private double _degreesClockwise;

        /// <summary>
        /// Creates a new instance of <see cref="RotateConfiguration"/>
        /// </summary>
        public RotateConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_IMPROC_ROTATE");

        /// <summary>
        /// The number of degrees to rotate the image clockwise
        /// </summary>
        [DataMember]
        public double DegreesClockwise
        {
            get => _degreesClockwise;
            set => SetProperty(ref _degreesClockwise, value, nameof(DegreesClockwise));
        }
    }
}
