using System;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// The bits of a requester's flags column that ROIRequester reads and sets, and that a request
    /// reads from its requester location row.
    /// </summary>
    [Flags]
    public enum ROIRequesterFlags : long
    {
        None = 0,
        RequirePrepayment = 1
    }
}
