using System.Runtime.Serialization;
using System.Text;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for performing despeckling on an image 
    /// </summary>
    [DataContract]
    public class DespeckleConfiguration : ImageProcessorConfiguration
    {
        private int _qualityFactor;

        /// <summary>
        /// Creates a new instance of <see cref="DespeckleConfiguration"/>
        /// </summary>
        public DespeckleConfiguration()
        {
            // This default of 1 applies only to instances built with this constructor.
            // DataContract deserialization skips constructors, so a payload lacking QualityFactor
            // leaves it at 0.
            QualityFactor = 1;
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_DESPECKLE");

        /// <summary>
        /// An int indicating the quality factor to be used in despeckling 
        /// </summary>
        [DataMember]
        public int QualityFactor
        {
            get => _qualityFactor;
            // No range check here, so values below 1 are stored as given.
            set => SetProperty(ref _qualityFactor, value, nameof(QualityFactor));
        }

        private void Invariants()
        {
            // do nothing
        }
    }
}
