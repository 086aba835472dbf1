using System;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Bits of an IHE rule's flags column (IHERule.Flags).
    /// </summary>
    [Flags]
    public enum IHERuleFlags : long
    {
        Inbound = 0x00000001,
        Outbound = 0x00000002,
        System = 0x00000004,
        MustCodedValueExist = 0x00000008,
        IsDeleted = 0x00000010
    }
}
