using System.Runtime.Serialization;
using System.Text;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for auto page crop processing of an image 
    /// </summary>
    [DataContract]
    public class AutoCropBordersConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Defaults to 0, and the setter does no range check, so negative margins are stored as
        /// given.
        /// </summary>
        private int _marginInPixels;

        /// <summary>
        /// Creates a new instance of <see cref="AutoCropBordersConfiguration"/>
        /// </summary>
        public AutoCropBordersConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_MOB_CROP");

        /// <summary>
        /// The margins in pixels surrounding the detected page that will not be removed during cropping
        /// </summary>
        [DataMember]
        public int MarginInPixels
        {
            get => _marginInPixels;
            // The constructor does not run during DataContract deserialization, so a payload
            // without this member leaves the margin at 0.
            set => SetProperty(ref _marginInPixels, value, nameof(MarginInPixels));
        }

        private void Invariants()
        {
            // do nothing 
        }
    }
}
