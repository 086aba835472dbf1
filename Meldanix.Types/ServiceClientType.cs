/*
 * Chooses a standard or an optimized service client, with Standard as 0 and the default.
 */
namespace Meldanix.Types
{
    public enum ServiceClientType
    {
        Standard = 0,
        Optimized = 1
    }
}
