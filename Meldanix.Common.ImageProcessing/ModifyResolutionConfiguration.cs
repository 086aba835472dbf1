using System.Runtime.Serialization;
using System.Text;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for modifying the resolution of an image 
    /// </summary>
    [DataContract]
    public class ModifyResolutionConfiguration : ImageProcessorConfiguration
    {
        private int _dotsPerInch;

        /// <summary>
        /// Creates a new instance of <see cref="ModifyResolutionConfiguration"/>
        /// </summary>
        public ModifyResolutionConfiguration()
        {
            // This default of 300 applies only to instances built with this constructor.
            // DataContract deserialization skips it, so a payload without DotsPerInch leaves 0.
            DotsPerInch = 300;
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_OS_MODIFY_RESOLUTION");

        /// <summary>
        /// An int specifying the dots per inch to set the image to 
        /// </summary>
        [DataMember]
        public int DotsPerInch
        {
            get => _dotsPerInch;
            // A zero or negative DPI is not rejected here.
            set => SetProperty(ref _dotsPerInch, value, nameof(DotsPerInch));
        }

        private void Invariants()
        {
            // do nothing
        }
    }
}
