using System.Runtime.Serialization;
using System.Text;

using Meldanix.Localization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// Configuration for performing equalization on an image 
    /// </summary>
    [DataContract]
    public class EqualizeConfiguration : ImageProcessorConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="EqualizeConfiguration"/>
        /// </summary>
        public EqualizeConfiguration()
        {
        }

        /// <inheritdoc/>
        public override string LocalizedProcessorTypeName =>
            Strings.GetString("STR_EQUALIZE");
    }
}
