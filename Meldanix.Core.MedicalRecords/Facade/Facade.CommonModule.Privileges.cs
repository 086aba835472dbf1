using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// The privileges and contexts the common module's chart, document and lookup calls answer to.
    /// </summary>
    internal partial class CommonModule
    {
        /// <summary>
        /// The deficiency notifier shows a chart's open deficiencies to the users who work them.
        /// </summary>
        private static MedicalRecordsContextType[] getBasicDeficiencyNotifierPrivileges()
        {
            return new[]
            {
                MedicalRecordsContextType.Analysis,
                MedicalRecordsContextType.ReAnalysis,
                MedicalRecordsContextType.Coding,
                MedicalRecordsContextType.Completion
            };
        }

        /// <summary>
        /// The physician lookup picks the physician a deficiency goes to, or the one who completes.
        /// </summary>
        private void verifyPhysicianLookupPrivileges()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.Analysis, MedicalRecordsContextType.ReAnalysis,
                                      MedicalRecordsContextType.Completion );
        }

        /// <summary>
        /// The documents of a chart's tabs are shown to whoever may see the chart's tree view.
        /// </summary>
        private static MedicalRecordsPrivilegeType[] getAcceptablePrivilegesForChartTabDocumentListGetTabDocuments()
        {
            return new[] { MedicalRecordsPrivilegeType.TreeView, MedicalRecordsPrivilegeType.ChartView };
        }

        /// <summary>
        /// Selected documents are documents of a chart's tabs.
        /// </summary>
        private void verifyPrivilegesForGetSelectedDocuments()
        {
            CheckPrivilege( getAcceptablePrivilegesForChartTabDocumentListGetTabDocuments() );
        }

        /// <summary>
        /// The contexts that show a chart's document tree view.
        /// </summary>
        private static MedicalRecordsContextType[] getAcceptablePrivilegesForTreeView()
        {
            return new[]
            {
                MedicalRecordsContextType.Analysis,
                MedicalRecordsContextType.ReAnalysis,
                MedicalRecordsContextType.PreAnalysis,
                MedicalRecordsContextType.QA,
                MedicalRecordsContextType.Coding,
                MedicalRecordsContextType.Completion,
                MedicalRecordsContextType.ReviewQueue,
                MedicalRecordsContextType.RecordViewing
            };
        }

        private static IEnumerable<MedicalRecordsPrivilegeType> getAdministrationPrivileges()
        {
            return new[]
            {
                MedicalRecordsPrivilegeType.Administration,
                MedicalRecordsPrivilegeType.MedicalRecordsAdministrator,
                MedicalRecordsPrivilegeType.AnalysisAdministrator,
                MedicalRecordsPrivilegeType.CompletionAdministrator,
                MedicalRecordsPrivilegeType.CodingAdministration,
                MedicalRecordsPrivilegeType.ChartCodingAdmin
            };
        }

        private static IEnumerable<MedicalRecordsPrivilegeType> getChartPrivileges()
        {
            return new[]
            {
                MedicalRecordsPrivilegeType.ChartView,
                MedicalRecordsPrivilegeType.ChartAnalysis,
                MedicalRecordsPrivilegeType.ChartReanalysis,
                MedicalRecordsPrivilegeType.ChartCoding,
                MedicalRecordsPrivilegeType.TreeView
            };
        }

        private static IEnumerable<MedicalRecordsPrivilegeType> getGeneralPrivileges()
        {
            return new[]
            {
                MedicalRecordsPrivilegeType.Analysis,
                MedicalRecordsPrivilegeType.Reanalysis,
                MedicalRecordsPrivilegeType.Coding,
                MedicalRecordsPrivilegeType.QA,
                MedicalRecordsPrivilegeType.Completion
            };
        }
    }
}
