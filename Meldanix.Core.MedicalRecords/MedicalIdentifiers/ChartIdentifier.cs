using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Data;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    /// This class is responsible for returning the <see cref="Chart"/> object based on assorted data.
    /// The charts meta data determines the way to request which chart should be returned.
    /// </summary>
    internal sealed class ChartIdentifier : MedicalIdentifierBase<Chart, chart>
    {
        internal static Chart FromChartIDNumberNoMRControlSys(
            Session session,
            string chartIDNumber,
            string assigningAuthority)
        {
            return FromID(session, chartIDNumber, assigningAuthority);
        }

        internal static ChartList FromChartIDNumberNoMRControlSys(
            Session session,
            string chartIDNumber)
        {
            // Empty assigning authority is allowed here, so every chart with this number is
            // returned regardless of configuration.
            return FromID<ChartList, Chart>(session, chartIDNumber, new QueryTokenList());
        }

        internal static Chart FromChartIDNumber(
            Session session,
            string chartIDNumber,
            string assigningAuthority)
        {
            // Defaults the control system to MRMS so only MRMS charts match.
            return FromChartIDNumber(session, chartIDNumber, assigningAuthority, MedicalControlSystem.MRMS);
        }

        internal static Chart FromChartIDNumber(
            Session session,
            string chartIDNumber,
            string assigningAuthority, MedicalControlSystem mcs)
        {
            QueryTokenList queryTokens = new QueryTokenList();
            // The control system is stored as its integer value in MRCONTROLSYS.
            queryTokens.Add<chart>(chart.Columns.MRCONTROLSYS, (int)mcs);

            return FromID(session, chartIDNumber, assigningAuthority, queryTokens);
        }

        /// <summary>
        /// Returns all matching <see cref="Chart"/> objects based on the given chart number and
        /// chart number assigning authority.
        /// </summary>
        public static ChartList GetChartsFromIDNumber(Session session, string chartIDNumber, string assigningAuthority)
        {
            return FromID<ChartList, Chart>(session, chartIDNumber, assigningAuthority);
        }

        /// <summary>
        /// Returns a <see cref="Chart"/> object by looking at the <see cref="Document.KeywordTypes"/>
        /// on the given <see cref="Document"/> object.
        /// </summary>
        public static ChartList FromDocument(Session session, Document document)
        {
            return FromDocument<ChartList>(session, document);
        }

        /// <summary>
        /// Returns a <see cref="Chart"/> object by looking at the specific keywords
        /// in the given <see cref="KeywordList"/> object.
        /// </summary>
        public static ChartList FromKeywords(Session session, KeywordList keywords)
        {
            return FromKeywords<ChartList>(session, keywords);
        }

        /// <summary>
        /// Returns an enumerable result of charts matching the assigned heal care identifiers provided
        /// </summary>
        public static ChartList GetMatchingCharts(Session session, string chartIDNumber, string chartAssigningAuthority, string medicalRecordNumber, string medicalRecordAssigningAuthority, string masterPatientIndexNumber, string masterPatientIndexAssigningAuthority)
        {
            QueryTokenList queryTokens = new QueryTokenList();
            ChartMetaData masterPatientIndex = ChartMetaData.GetChartMetaData(session.DataSourceName)[Meldanix.Common.Core.Healthcare.ChartMetaDataType.MasterPatientIndexNumber];
            ChartMetaData medicalRecord = ChartMetaData.GetChartMetaData(session.DataSourceName)[Meldanix.Common.Core.Healthcare.ChartMetaDataType.MedicalRecordNumber];

            // Blank identifiers and authorities are skipped instead of being matched as empty
            // values, so each filter applies only when supplied.
            if (!string.IsNullOrWhiteSpace(medicalRecordNumber))
                queryTokens.Add<medrec>(medicalRecord.QueryColumn, medicalRecordNumber);
            if (!string.IsNullOrWhiteSpace(medicalRecordAssigningAuthority))
                queryTokens.Add<medrec>(medicalRecord.AssigningAuthorityQueryColumn, medicalRecordAssigningAuthority);
            if (!string.IsNullOrWhiteSpace(masterPatientIndexNumber))
                queryTokens.Add<mstrptindex>(masterPatientIndex.QueryColumn, masterPatientIndexNumber);
            if (!string.IsNullOrWhiteSpace(masterPatientIndexAssigningAuthority))
                queryTokens.Add<mstrptindex>(masterPatientIndex.AssigningAuthorityQueryColumn, masterPatientIndexAssigningAuthority);

            // With a chart authority the configured requirement applies; without one the lookup
            // runs through the overload that permits an empty authority.
            if (!string.IsNullOrWhiteSpace(chartAssigningAuthority))
            {
                return FromID<ChartList, Chart>(session, chartIDNumber, chartAssigningAuthority, queryTokens);
            }

            return FromID<ChartList, Chart>(session, chartIDNumber, queryTokens);
        }
    }
}
