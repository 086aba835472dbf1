/*
 * Supplies the current UTC time, so expiry checks go through a clock that can be substituted.
 */
namespace BRARENEX.Interop.LeaseLocks.StorageProvider
{
    using System;

    public interface ITimeProvider
    {
        DateTime GetUtcTime();
    }
}
