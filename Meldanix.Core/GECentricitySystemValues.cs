/*
 * Name of the GE Centricity security token service URL setting.
 */
namespace Meldanix.Core
{
    public static class GECentricitySystemValues
    {
        public const string SecurityTokenServiceURL = "Security Token Service URL";
    }
}
