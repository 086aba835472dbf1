/*
 * NoExpiration (0) and NONE (1) are two distinct values.
 */
namespace Meldanix.Common.Core
{
    public enum DocTrackExpirationCycleType
    {
        NoExpiration,
        NONE,
        FiscalYear,
        Semiannual,
        Quarter,
        Month,
    }
}
