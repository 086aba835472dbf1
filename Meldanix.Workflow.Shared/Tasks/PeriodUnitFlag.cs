using System;

namespace Meldanix.Workflow.Shared.Tasks
{
    /// <summary>
    /// The period unit bits of a date rule's operator flags. They share the stored value with the
    /// comparison operator bits (0x1 to 0x400), so they lie above them, at the bits the check
    /// date property value rule stores for the same units; Weeks, Quarters and EqualExpirationDate
    /// take the next unused bits.
    /// </summary>
    [Flags]
    public enum PeriodUnitFlag : long
    {
        Years = 0x00100000,
        Months = 0x00200000,
        Weeks = 0x00400000,
        Quarters = 0x00800000,
        Days = 0x01000000,
        Hours = 0x02000000,
        Minutes = 0x04000000,
        BusinessDays = 0x08000000,
        EqualExpirationDate = 0x80000000
    }
}
