/*
 * Kinds of deficiency filter; PhysicianQuery is the zero value.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DeficiencyFilterType
    {
        PhysicianQuery,
        UnknownDeficiency,
        ProcedureReportNeeded,
        AllReports
    }
}
