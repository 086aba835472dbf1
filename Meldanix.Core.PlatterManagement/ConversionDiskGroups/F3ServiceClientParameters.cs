/*
 * Holds the values sent with every conversion request; TaskId is optional and is sent only when it
 * has a value.
 */
using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public class F3ServiceClientParameters
    {
        public string DataSourceName { get; set; }

        public string AuthTokenId { get; set; }

        public long? TaskId { get; set; }

        public ConversionOptionalInfo ConversionOptionalInfo { get; set; }
    }
}
