/*
 * Supplies the current local time through a virtual method that subclasses can override.
 */
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class DateTimeProvider
    {
        public virtual DateTime GetCurrentDateTime()
        {
            return DateTime.Now;
        }
    }
}
