/*
 * Supplies the system clock's current UTC time through the time provider interface.
 */
namespace BRARENEX.Interop.LeaseLocks.StorageProvider
{
    using Utilities;
    using System;

    public sealed class InMemoryTimeProvider :
        ITimeProvider
    {
        public DateTime Now => DateTime.UtcNow;

        public DateTime GetUtcTime()
        {
            return Now;
        }
    }
}
