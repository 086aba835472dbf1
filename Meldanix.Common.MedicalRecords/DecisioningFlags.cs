/*
 * Bit flags for chart decisioning. None is 0 and every other member is one bit, so
 * AnalysisRequired | CodingRequired equals 5.
 */
using System;

namespace Meldanix.Common.MedicalRecords
{
    [Flags]
    public enum DecisioningFlags
    {
        None = 0,
        AnalysisRequired = 1,
        ReanalysisRequired = 2,
        CodingRequired = 4,
        CodingReviewRequired = 8,
        Undecided = 16,
        ReanalysisRequired_AfterDischarge = 32,
        ReanalysisRequired_AfterAdmission = 64,
        LastCodingRequired_AfterDischarge = 128,
        LastCodingRequired_AfterAdmission = 256
    }
}
