/*
 * Names the server regions a client can choose, numbered from zero.
 */
namespace Meldanix.ShareBaseSdk
{
    public enum ShareBaseServerLocation
    {
        Australia = 0,
        Canada = 1,
        Mexico = 2,
        NewZealand = 3,
        UK = 4,
        USA = 5,
    }
}
