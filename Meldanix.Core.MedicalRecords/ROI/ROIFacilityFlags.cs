using System;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// The bits of a release-of-information facility's flags column that ROIFacility reads.
    /// </summary>
    [Flags]
    public enum ROIFacilityFlags : long
    {
        None = 0,
        REQUIRE_APPROVAL = 1,
        OVERRIDE = 2,
        SYSTEM_PUSH_RESOLVEDDATE = 4,
        FACILITY_PUSH_RESOLVEDDATE = 8,
        IGNORE_BUSINESS_CALENDAR = 16,
        ARCHIVEFULLPACKET = 32
    }
}
