using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;

namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// Which chart tabs a medical records context shows: the analyst tabs (tabs of the analysis
    /// kind) in the analysis, reanalysis and QA contexts, the coding tabs in the coding contexts;
    /// and the privileges that give access to a set of contexts.
    /// </summary>
    public static class MedicalRecordsContextTypeExtensions
    {
        public static bool EnablesAnalystChartTab(this MedicalRecordsContextType contextType)
        {
            switch (contextType)
            {
                case MedicalRecordsContextType.Analysis:
                case MedicalRecordsContextType.ReAnalysis:
                case MedicalRecordsContextType.QA:
                case MedicalRecordsContextType.PreAnalysis:
                case MedicalRecordsContextType.AnalysisWork:
                case MedicalRecordsContextType.AnalysisAdmin:
                case MedicalRecordsContextType.AnalysisAdminView:
                case MedicalRecordsContextType.ReanalysisAdmin:
                case MedicalRecordsContextType.ReanalysisAdministration:
                case MedicalRecordsContextType.ReanalysisReview:
                case MedicalRecordsContextType.ReanalysisDeficiencyView:
                case MedicalRecordsContextType.DeficiencyReanalysis:
                case MedicalRecordsContextType.DeficiencyReanalysisAdmin:
                    return true;
                default:
                    return false;
            }
        }

        public static bool EnablesCodingChartTab(this MedicalRecordsContextType contextType)
        {
            switch (contextType)
            {
                case MedicalRecordsContextType.Coding:
                case MedicalRecordsContextType.CodingQueue:
                case MedicalRecordsContextType.CodingQueues:
                case MedicalRecordsContextType.CodingAdmin:
                case MedicalRecordsContextType.CodingAdminView:
                case MedicalRecordsContextType.CodingDeficiency:
                case MedicalRecordsContextType.Abstraction:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The loose documents tab (documents of the chart not yet placed on a tab) is shown where
        /// documents are analyzed, and in the reanalysis contexts when reanalysis works from the
        /// deficiencies.
        /// </summary>
        public static bool EnablesLooseDocumentsTab(this MedicalRecordsContextType contextType, bool useDeficiencyBasedReanalysis)
        {
            switch (contextType)
            {
                case MedicalRecordsContextType.Analysis:
                case MedicalRecordsContextType.QA:
                case MedicalRecordsContextType.PreAnalysis:
                case MedicalRecordsContextType.AnalysisWork:
                    return true;
                case MedicalRecordsContextType.ReAnalysis:
                case MedicalRecordsContextType.ReanalysisReview:
                case MedicalRecordsContextType.DeficiencyReanalysis:
                    return useDeficiencyBasedReanalysis;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The privileges of which a user needs one to work in at least one of the contexts: for
        /// each context, the privileges that name it (see AsMedicalRecordsContextType). Null when
        /// one of the contexts is named by no privilege, so working in it needs none.
        /// </summary>
        public static IEnumerable<MedicalRecordsPrivilegeType> GetRequiredPrivileges(this IEnumerable<MedicalRecordsContextType> contextTypes)
        {
            var privileges = new List<MedicalRecordsPrivilegeType>();
            foreach (MedicalRecordsContextType contextType in contextTypes)
            {
                List<MedicalRecordsPrivilegeType> contextPrivileges = Enum.GetValues(typeof(MedicalRecordsPrivilegeType))
                    .Cast<MedicalRecordsPrivilegeType>()
                    .Where(privilege => privilege.AsMedicalRecordsContextType() == contextType)
                    .ToList();
                if (contextType == MedicalRecordsContextType.Undefined || contextPrivileges.Count == 0)
                {
                    return null;
                }
                privileges.AddRange(contextPrivileges.Except(privileges));
            }
            return privileges;
        }
    }
}
