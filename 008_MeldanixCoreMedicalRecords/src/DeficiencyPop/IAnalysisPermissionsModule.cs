using Meldanix.Core.MedicalRecords;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop {
    /// <summary>
    /// Both methods are verify calls, so a failed check should be reported by the implementation
    /// rather than by a return value.
    /// </summary>
    interface IAnalysisPermissionsModule {
        void VerifySessionHasOneOf(params MedicalRecordsPrivilegeType[] medRecPrivs);
        void VerifyChartAccess(IChart chart);
    }
}
