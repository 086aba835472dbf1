/*
 * Declares a source of the current UTC time.
 */
using System;

namespace Meldanix.PlatformRuntimeServices
{
    public interface IClock
    {
        DateTime GetCurrentTimeUTC();
    }
}
