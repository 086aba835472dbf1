using System;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// The bits of a request type's flags column (roirequesttype.flags) that RequestType reads and
    /// sets. IsSingle and IsMultiplePP are mutually exclusive; NoGroupByPatient is stored inverted.
    /// </summary>
    [Flags]
    public enum RequestTypeFlags : long
    {
        None = 0,
        IsPatientLevelDocs = 1,
        BILLING_NOT_REQUIRED = 2,
        ALLOW_DELIVER_BEFORE_PAY = 4,
        IsSingle = 8,
        IsMultiplePP = 16,
        NoGroupByPatient = 32,
        ByDocumentType = 64,
        GroupSecondarily = 128,
        IsDescending = 256
    }
}
