/*
 * Maps each medical records privilege to the context it is used in. Several privileges share one
 * context, so the mapping is many to one: three each reach Analysis, ReAnalysis and Coding, two
 * reach QA and Completion. MedicalRecordsContextTypeExtensions.GetRequiredPrivileges inverts this
 * by scanning every privilege value and keeping those that give the requested context.
 */
using Meldanix.Common.Core;

namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// The medical records context a privilege is exercised in: the analysis, reanalysis, coding,
    /// QA and completion privileges (the chart ones included) name the context of the same work;
    /// a privilege that names no context gives Undefined.
    /// </summary>
    public static class MedicalRecordsPrivilegeTypeExtensions
    {
        public static MedicalRecordsContextType AsMedicalRecordsContextType(this MedicalRecordsPrivilegeType privilege)
        {
            switch (privilege)
            {
                // Each group of cases shares one return, so adding a privilege to a group also
                // makes GetRequiredPrivileges list it for that context; asking for Analysis yields
                // Analysis, ChartAnalysis and DoAnalysis.
                case MedicalRecordsPrivilegeType.Analysis:
                case MedicalRecordsPrivilegeType.ChartAnalysis:
                case MedicalRecordsPrivilegeType.DoAnalysis:
                    return MedicalRecordsContextType.Analysis;
                case MedicalRecordsPrivilegeType.Reanalysis:
                case MedicalRecordsPrivilegeType.ChartReanalysis:
                case MedicalRecordsPrivilegeType.DoReanalysis:
                    return MedicalRecordsContextType.ReAnalysis;
                case MedicalRecordsPrivilegeType.Preanalysis:
                    return MedicalRecordsContextType.PreAnalysis;
                case MedicalRecordsPrivilegeType.Coding:
                case MedicalRecordsPrivilegeType.ChartCoding:
                case MedicalRecordsPrivilegeType.DoCoding:
                    return MedicalRecordsContextType.Coding;
                case MedicalRecordsPrivilegeType.QA:
                case MedicalRecordsPrivilegeType.Qa:
                    return MedicalRecordsContextType.QA;
                case MedicalRecordsPrivilegeType.Completion:
                case MedicalRecordsPrivilegeType.DoCompletion:
                    return MedicalRecordsContextType.Completion;
                case MedicalRecordsPrivilegeType.ReviewQueue:
                    return MedicalRecordsContextType.ReviewQueue;
                case MedicalRecordsPrivilegeType.InternalMail:
                    return MedicalRecordsContextType.InternalMail;
                case MedicalRecordsPrivilegeType.RecordViewing:
                    return MedicalRecordsContextType.RecordViewing;
                case MedicalRecordsPrivilegeType.ChartAccess:
                    return MedicalRecordsContextType.ChartAccess;
                case MedicalRecordsPrivilegeType.GrantChartAccess:
                    return MedicalRecordsContextType.GrantChartAccess;
                // Any privilege not listed gives Undefined, and GetRequiredPrivileges returns null
                // as soon as one of its contexts is Undefined or reached by no privilege, so
                // unmapped privileges never appear in its result.
                default:
                    return MedicalRecordsContextType.Undefined;
            }
        }
    }
}
