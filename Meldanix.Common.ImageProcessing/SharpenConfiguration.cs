using System.Runtime.Serialization;
using System.Text;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for sharpening an image 
    /// </summary>
    [DataContract]
    public class SharpenConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Starts at 0 whether the instance comes from the constructor or from DataContract
        /// deserialization.
        /// </summary>
        private int _sharpness;

        /// <summary>
        /// Creates a new instance of <see cref="SharpenConfiguration"/>
        /// </summary>
        public SharpenConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_SHARPEN");

        /// <summary>
        /// An integer indicating the amount of sharpening to perform 
        /// </summary>
        [DataMember]
        public int Sharpness
        {
            get => _sharpness;
            // Any int is stored here; no range is enforced on the sharpness amount.
            set => SetProperty(ref _sharpness, value, nameof(Sharpness));
        }

        private void Invariants()
        {
            // do nothing 
        }
    }
}
