using System;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// The bits of a request item's flags column that RequestItem reads and sets.
    /// </summary>
    [Flags]
    public enum RequestItemsFlags : long
    {
        None = 0,
        PatientLevel = 1,
        IsBillingStatement = 2,
        IsRemittance = 4,
        RejectionLetter = 8
    }
}
