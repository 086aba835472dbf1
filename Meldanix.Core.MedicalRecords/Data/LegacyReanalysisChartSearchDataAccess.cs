/*
 * Runs three reanalysis chart searches on top of the inherited legacy chart-search helpers. The
 * first finds charts in a reanalysis status, optionally for one reanalyst. The second finds
 * reanalysis charts whose reanalyst number is zero. The third finds charts whose change history
 * records a reanalyst being cleared. Each method declares its JoinTable aliases, starts from the
 * chart and extension join, and appends optional joins only when the matching search property is
 * set. It then takes the shared field constraints from getSearchFieldConstraints, adds its own
 * status or history rules, and hands everything to GetChartList. The same JoinTable instances go
 * to both the join builders and the constraint builders, so each column reference names a table
 * that the join clause includes.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data;

using System;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;

/// <summary>
/// Contains chart search methods that relate to reanalysis
/// </summary>
internal class LegacyReanalysisChartSearchDataAccess : LegacyChartSearchDataAccess
{
    /// <summary>
    /// Initializes a new instance of the LegacyReanalysisChartSearchDataAccess class.
    /// </summary>
    /// <param name="session">The current session</param>
    public LegacyReanalysisChartSearchDataAccess(Session session)
        : base(session)
    {
    }

    /// <summary>
    /// Get a list of charts on which the current user has reanalysis
    /// </summary>
    /// <param name="properties">The search properties</param>
    /// <returns>The chart list</returns>
    public ChartList GetAssignedCharts(ChartSearchProperties properties)
    {
        // Starts false and becomes true as soon as any optional join is appended; it is passed
        // unchanged to GetChartList.
        var joinedOrderClauseUsed = false;
        var jChart = new JoinTable(typeof(chart));
        var jChartAnalysis = new JoinTable(typeof(chartanalysis));
        var jChtExtension = new JoinTable(typeof(chtextension));
        var jConsltPhysAcc = new JoinTable(typeof(consltphysacc));
        var jDiagnosis = new JoinTable(typeof(diagnosis));
        var jMRNOldHistory = new JoinTable(typeof(medrechistory));
        var jMedProcedure = new JoinTable(typeof(medprocedure));

        // Chart analysis is always joined here because the status filter below reads its CHTSTATUS
        // and REANALYSTNUM columns.
        var joinClause = LegacyChartSearchDataAccess.getAdHocJoin(jChart, jChtExtension);
        joinClause = LegacyChartSearchDataAccess.getChartAnalysisJoin(joinClause, jChart, jChartAnalysis);

        // Each optional join is added only when its filter has a value, so an empty DiagnosisCode
        // leaves the diagnosis table out of the query entirely.
        if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode))
        {
            joinClause = LegacyChartSearchDataAccess.getDiagnosisJoin(joinClause, jChart, jDiagnosis);
            joinedOrderClauseUsed = true;
        }

        if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld))
        {
            joinClause = LegacyChartSearchDataAccess.getMRNOldJoin(joinClause, jChart, jMRNOldHistory);
            joinedOrderClauseUsed = true;
        }

        if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode))
        {
            joinClause = LegacyChartSearchDataAccess.getProcedureJoin(joinClause, jChart, jMedProcedure);
            joinedOrderClauseUsed = true;
        }

        if (properties.ConsultingPhysicianID.HasValue)
        {
            joinClause = LegacyChartSearchDataAccess.getConsultPhysicianAccessJoin(joinClause, jChart, jConsltPhysAcc);
            joinedOrderClauseUsed = true;
        }

        // Every alias is passed, including ones that were not joined; which of them get used is
        // left to getSearchFieldConstraints and the properties it reads.
        var whereClause = LegacyChartSearchDataAccess.getSearchFieldConstraints(properties, jChart, jChtExtension, jMRNOldHistory, jDiagnosis, jMedProcedure, jConsltPhysAcc);

        // The two status values form their own Or group, which is then added with And. A chart
        // matches if it is in either reanalysis status, and every other constraint must still
        // hold.
        var statusConstraint = new JoinWhereClause();
        statusConstraint.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Reanalysis), Connector.Or);
        statusConstraint.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.ReanalysisInProgress), Connector.Or);
        whereClause.Add(statusConstraint, Connector.And);

        // Without a ReanalystID, the status filter alone selects charts, whatever their
        // REANALYSTNUM.
        if (properties.ReanalystID.HasValue)
        {
            LegacyChartSearchDataAccess.addDropDownValueConstraint(whereClause, jChartAnalysis[chartanalysis.Columns.REANALYSTNUM], properties.ReanalystID.Value);
        }

        LegacyChartSearchDataAccess.addMRControlSysConstraint(whereClause, jChart);

        // Results are capped by MaximumSearchResults.
        return this.GetChartList(joinClause, whereClause, joinedOrderClauseUsed, properties.MaximumSearchResults);
    }

    /// <summary>
    /// Get a list of charts that do not have reanalysis assigned
    /// </summary>
    /// <param name="properties">The search properties</param>
    /// <returns>The chart list</returns>
    public ChartList GetUnassignedCharts(ChartSearchProperties properties)
    {
        // Besides the aliases used by GetAssignedCharts, this method joins chart access,
        // deficiency and item-data tables for its VIP, deficiency and loose-sheet filters.
        var jChart = new JoinTable(typeof(chart));
        var jChartAccess = new JoinTable(typeof(chartaccess));
        var jChartAnalysis = new JoinTable(typeof(chartanalysis));
        var jChartDeficiency = new JoinTable(typeof(chartdeficiency));
        var jChtExtension = new JoinTable(typeof(chtextension));
        var jChartXItemData = new JoinTable(typeof(chartxitemdata));
        var jConsltPhysAcc = new JoinTable(typeof(consltphysacc));
        var jDiagnosis = new JoinTable(typeof(diagnosis));
        var jDocDeficiency = new JoinTable(typeof(docdeficiency));
        var jMRNOldHistory = new JoinTable(typeof(medrechistory));
        var jMedProcedure = new JoinTable(typeof(medprocedure));

        var joinClause = LegacyChartSearchDataAccess.getAdHocJoin(jChart, jChtExtension);
        // Uses the reanalysis-specific analysis join, not getChartAnalysisJoin as
        // GetAssignedCharts does.
        joinClause = LegacyChartSearchDataAccess.getChartReanalysisJoin(joinClause, jChart, jChartAnalysis);
        // The VIP access join is always added; its matching constraint is applied near the end by
        // AddVIPChartAccessConstraint.
        joinClause = this.GetVIPChartAccessJoin(joinClause, jChart, jChartAccess, jConsltPhysAcc);

        // A null FilterByLooseSheets counts as false, so the loose-sheet join and constraint are
        // skipped.
        var isLooseSheetSearch = properties.FilterByLooseSheets.HasValue && properties.FilterByLooseSheets.Value;

        // A deficiency status filter needs both the document and the chart deficiency tables, and
        // the constraint added later reads from both.
        if (properties.DeficiencyStatus.HasValue)
        {
            joinClause = LegacyChartSearchDataAccess.getDocumentDeficiencyJoin(joinClause, jChart, jDocDeficiency);
            joinClause = LegacyChartSearchDataAccess.getChartDeficiencyJoin(joinClause, jChart, jChartDeficiency);
        }

        if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode))
        {
            joinClause = LegacyChartSearchDataAccess.getDiagnosisJoin(joinClause, jChart, jDiagnosis);
        }

        if (isLooseSheetSearch)
        {
            joinClause = LegacyChartSearchDataAccess.getLooseSheetsJoin(joinClause, jChart, jChartXItemData);
        }

        if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld))
        {
            joinClause = LegacyChartSearchDataAccess.getMRNOldJoin(joinClause, jChart, jMRNOldHistory);
        }

        if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode))
        {
            joinClause = LegacyChartSearchDataAccess.getProcedureJoin(joinClause, jChart, jMedProcedure);
        }

        if (properties.ConsultingPhysicianID.HasValue)
        {
            joinClause = LegacyChartSearchDataAccess.getConsultPhysicianAccessJoin(joinClause, jChart, jConsltPhysAcc);
        }

        var whereClause = LegacyChartSearchDataAccess.getSearchFieldConstraints(properties, jChart, jChtExtension, jMRNOldHistory, jDiagnosis, jMedProcedure, jConsltPhysAcc);

        var statusConstraint = new JoinWhereClause();
        statusConstraint.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.Reanalysis), Connector.Or);
        statusConstraint.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], Convert.ToInt64(ChartAnalysisStatus.ReanalysisInProgress), Connector.Or);
        whereClause.Add(statusConstraint, Connector.And);

        // A REANALYSTNUM of 0 is what makes a chart unassigned. Combined with the status group,
        // this selects charts in reanalysis with no reanalyst set.
        whereClause.Add(jChartAnalysis[chartanalysis.Columns.REANALYSTNUM], 0);

        if (properties.AssignedPhysicianID.HasValue)
        {
            LegacyChartSearchDataAccess.addAssignedPhysicianConstraint(whereClause, jChartAnalysis, properties.AssignedPhysicianID.Value);
        }

        if (properties.DeficiencyStatus.HasValue)
        {
            LegacyChartSearchDataAccess.addDefciencyStatusConstraint(whereClause, jDocDeficiency, jChartDeficiency, properties.DeficiencyStatus.Value);
        }

        if (isLooseSheetSearch)
        {
            addLooseSheetsConstraint(whereClause, jChartXItemData);
        }

        // Facility and unit constraints are applied only in this method, not in the other two
        // searches.
        AddFacilityConstraint(whereClause, jChart);

        AddUnitConstraint(whereClause, jChart);

        LegacyChartSearchDataAccess.addMRControlSysConstraint(whereClause, jChart);

        AddVIPChartAccessConstraint(whereClause, jChart, jChtExtension, jChartAccess, jConsltPhysAcc);

        // Passes true for joinedOrderClauseUsed whatever joins were added, unlike the other two
        // methods, which track it.
        return GetChartList(joinClause, whereClause, true, properties.MaximumSearchResults);
    }

    /// <summary>
    /// Get a list of charts that were assigned to reanalysis previously
    /// </summary>
    /// <param name="properties">The search properties</param>
    /// <returns>The chart list</returns>
    public ChartList GetUnassignedHistoryCharts(ChartSearchProperties properties)
    {
        var joinedOrderClauseUsed = false;
        var jChart = new JoinTable(typeof(chart));
        var jChartChangeHistory = new JoinTable(typeof(chartchangehist));
        var jChtExtension = new JoinTable(typeof(chtextension));
        var jConsltPhysAcc = new JoinTable(typeof(consltphysacc));
        var jDiagnosis = new JoinTable(typeof(diagnosis));
        var jMRNOldHistory = new JoinTable(typeof(medrechistory));
        var jMedProcedure = new JoinTable(typeof(medprocedure));
        var jUserAccount = new JoinTable(typeof(useraccount));

        var joinClause = LegacyChartSearchDataAccess.getAdHocJoin(jChart, jChtExtension);
        // Joins the change history rows to each chart, then the user account joined from those
        // history rows.
        joinClause = LegacyChartSearchDataAccess.getChartChangeHistoryJoin(joinClause, jChart, jChartChangeHistory);
        joinClause = LegacyChartSearchDataAccess.getUserAccountJoin(joinClause, jChartChangeHistory, jUserAccount);
        if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode))
        {
            joinClause = LegacyChartSearchDataAccess.getDiagnosisJoin(joinClause, jChart, jDiagnosis);
            joinedOrderClauseUsed = true;
        }

        if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld))
        {
            joinClause = LegacyChartSearchDataAccess.getMRNOldJoin(joinClause, jChart, jMRNOldHistory);
            joinedOrderClauseUsed = true;
        }

        if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode))
        {
            joinClause = LegacyChartSearchDataAccess.getProcedureJoin(joinClause, jChart, jMedProcedure);
            joinedOrderClauseUsed = true;
        }

        if (properties.ConsultingPhysicianID.HasValue)
        {
            joinClause = LegacyChartSearchDataAccess.getConsultPhysicianAccessJoin(joinClause, jChart, jConsltPhysAcc);
            joinedOrderClauseUsed = true;
        }

        var whereClause = LegacyChartSearchDataAccess.getSearchFieldConstraints(properties, jChart, jChtExtension, jMRNOldHistory, jDiagnosis, jMedProcedure, jConsltPhysAcc);
        // A history row qualifies only when it is a reanalyst change from a nonzero previous user
        // to a new user of 0, meaning a reanalyst was removed. Its joined user account must also
        // not be Inactive.
        whereClause.Add(jChartChangeHistory[chartchangehist.Columns.CHANGETYPE], (long)ChartChangeHistoryType.ReanalystChange);
        whereClause.Add(jChartChangeHistory[chartchangehist.Columns.PREVUSERNUM], 0, Operator.NotEqual);
        whereClause.Add(jChartChangeHistory[chartchangehist.Columns.NEWUSERNUM], 0);
        whereClause.Add(jUserAccount[useraccount.Columns.USERTYPE], UserType.Inactive, Operator.NotEqual);

        if (properties.ReanalystID.HasValue)
        {
            // The reanalyst filter here matches CHANGEUSERNUM on the history row, not PREVUSERNUM.
            LegacyChartSearchDataAccess.addDropDownValueConstraint(whereClause, jChartChangeHistory[chartchangehist.Columns.CHANGEUSERNUM], properties.ReanalystID.Value);
        }

        LegacyChartSearchDataAccess.addMRControlSysConstraint(whereClause, jChart);

        // Orders by CHANGEUSERNUM, then newest CHANGEDATE first within each value; this overload
        // of GetChartList takes the explicit order clause.
        var orderClause = new JoinOrderClause();

        orderClause.Add(jChartChangeHistory[chartchangehist.Columns.CHANGEUSERNUM]);
        orderClause.Add(jChartChangeHistory[chartchangehist.Columns.CHANGEDATE], OrderType.Descending);

        return GetChartList(joinClause, whereClause, orderClause, joinedOrderClauseUsed, properties.MaximumSearchResults);
    }

    /// <summary>
    /// Adds the where constraint for only includeing charts that have active loose sheets
    /// </summary>
    /// <param name="joinWhereClause">The join where clause</param>
    /// <param name="jChartXItemData">The chartXItmData join table</param>
    private static void addLooseSheetsConstraint(JoinWhereClause joinWhereClause, JoinTable jChartXItemData)
    {
        // The Active status is converted to Int64, like the chart analysis status values compared
        // above.
        joinWhereClause.Add(jChartXItemData[chartxitemdata.Columns.ANALYSISSTATUS], Convert.ToInt64(Common.MedicalRecords.ChartXItemDataAnalysisStatus.Active));
    }
}
