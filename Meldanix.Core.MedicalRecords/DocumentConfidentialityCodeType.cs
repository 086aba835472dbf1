using System;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Bits of a document's confidentiality code link flags column (ConfidentialityCodeXDocument).
    /// </summary>
    [Flags]
    public enum DocumentConfidentialityCodeType : long
    {
        AdminApplied = 0x00000001
    }
}
