using System;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// The options of an IHE attribute (bits of iheattribute.flags).
    /// </summary>
    [Flags]
    public enum IHEAttributeFlags : long
    {
        CanStore = 0x1,
    }
}
