/*
 * Builds three searches that return deficiency rows for one or more physicians. Each search joins
 * the deficiency table with chart and chart analysis data, then runs one ordered select through
 * NewDataOperation. Every search follows the same path: build the join chain, keep only delinquent
 * or complete charts, then narrow by physician. A resident gets the pending deficiencies assigned
 * to them. Any other physician must pass a rights check and then a status group chosen from the
 * access-days settings. All three searches end by keeping only charts under the MRMS control
 * system. The integration search and the hashtable search differ mainly in where their optional
 * filters come from and in whether the delinquency level is joined. The view search adds document,
 * page and resident name columns and accepts several physicians; each call builds its own tables
 * and clauses.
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
using System;
using System.Collections;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Localization;
using FenteLor;
using DeficiencyStatus = Meldanix.Common.MedicalRecords.DeficiencyStatus;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    ///     Performs database operations that return data about the
    ///     Document Deficit State.
    /// </summary>
    internal partial class DocumentDeficiencyDataAccess : DataAccessBase
    {
        /// <summary>
        /// Returns deficiencies on delinquent or complete MRMS charts for the physician named by
        /// physicianUserName. Results can be narrowed by medical record number, chart ID number, a
        /// single deficiency number and a deficiency location; empty strings and -1 leave those
        /// filters off. Throws MedicalRecordsInvalidOptionException when no physician matches the
        /// user name. Returns an empty list when a non-resident physician is outside the caller's
        /// full rights.
        /// </summary>
        internal DocumentDeficiencyList GetDeficienciesForIntegrationByPhysician(
            string physicianUserName,
            string mrn = "",
            string chartIDNumber = "",
            long deficiencyID = -1,
            string deficiencyLocation = "")
        {
            // The deficiency table is the root of the join chain, and later joins refer back to
            // its CHTNUM, so each deficiency row is paired with its chart and chart analysis rows.
            JoinTable deficiencyTable =
                new JoinTable(typeof(docdeficiency));
            JoinTable chartTable =
                new JoinTable(typeof(chart));
            Join chartDeficiencyJoinTable =
                new Join(deficiencyTable, chartTable);
            chartDeficiencyJoinTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.CHTNUM],
                chartTable[chart.Columns.CHTNUM]);
            // All deficiency columns are selected, plus the chart's record number, ID number,
            // admit and discharge dates and patient name parts, so each returned item carries
            // these chart details.
            chartDeficiencyJoinTable.AddSelectColumns(deficiencyTable.Columns);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.MEDRECNUMBER]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.CHTIDNUMBER]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.ADMITDATE]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.DISCHARGEDATE]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.PTFIRSTNAME]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.PTMIDDLENAME]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.PTLASTNAME]);

            JoinTable chartAnalysisTable =
                new JoinTable(typeof(chartanalysis));
            // Each new Join wraps the previous join rather than the raw table, which is what lets
            // the final select span every table in the chain.
            Join joinWithChartAnalysisTable =
                new Join(chartDeficiencyJoinTable, chartAnalysisTable);
            joinWithChartAnalysisTable.AddSelectColumn(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS]);
            // The chart analysis row is matched on the deficiency's CHTNUM, the same key used for
            // the chart join.
            joinWithChartAnalysisTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.CHTNUM],
                chartAnalysisTable[chartanalysis.Columns.CHTNUM]);

            JoinTable delinquentLevelTable =
                new JoinTable(typeof(delinquencylevel));
            // Joining delinquencylevel on DELINQLEVEL adds the level's abbreviated name to each
            // row.
            Join joinWithDelinquentLevelTable =
                new Join(joinWithChartAnalysisTable, delinquentLevelTable);
            joinWithDelinquentLevelTable.AddSelectColumn(
                    delinquentLevelTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            joinWithDelinquentLevelTable.Condition.Add(
                delinquentLevelTable[delinquencylevel.Columns.DELINQLEVEL],
                deficiencyTable[docdeficiency.Columns.DELINQLEVEL]);
            // joinWhereClause is the top-level filter. Sub-clauses such as the status pair are
            // built separately and added as one unit so their OR stays grouped, e.g. (status =
            // delinquent OR status = complete), instead of mixing with the physician and MRMS
            // conditions.
            JoinWhereClause joinWhereClause = new JoinWhereClause();
            JoinWhereClause joinWhereClauseStatus = new JoinWhereClause();
            joinWhereClauseStatus.Add(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS],
                (int)ChartStatus.DELINQUENT_CHART);
            joinWhereClauseStatus.Add(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS],
                (int)ChartStatus.Complete_Chart,
                Connector.Or);
            joinWhereClause.Add(joinWhereClauseStatus);
            // The physician is resolved before branching because both the chart analysis match and
            // the deficiency assignment tests use ph.UserID.
            Physician ph = Physician.FromUserName(this.Session, physicianUserName);
            if (ph == null)
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_PHYSICIAN_NOT_FOUND", physicianUserName));
            // This condition ties the chart analysis row to the physician, separately from
            // whichever deficiency assignment column is tested below.
            JoinWhereClause joinPhysicianSearch = new JoinWhereClause();
            joinPhysicianSearch.Add(
                chartAnalysisTable[chartanalysis.Columns.PHYSUSERNUM],
                ph.UserID);
            joinWhereClause.Add(joinPhysicianSearch);
            // A resident sees only pending deficiencies assigned to that resident; no rights check
            // or status group applies on this branch.
            if (ph.IsResident)
            {
                joinWhereClause.Add(
                    deficiencyTable[docdeficiency.Columns.DFCYSTATUS],
                    (int)DeficiencyStatus.PENDING);
                joinWhereClause.Add(
                    deficiencyTable[docdeficiency.Columns.RESASSIGNEDNUM],
                    ph.UserID);
            }
            else
            {
                // This sub-clause holds the single PHYSASSIGNEDNUM test for the physician.
                JoinWhereClause joinWhereClausePhysSearch =
                    new JoinWhereClause();
                // Without full rights for this physician, the method stops early and returns an
                // empty list instead of running the query, so the caller gets no rows rather than
                // an error.
                if (this.HasFullRightsForPhysician(ph.UserID))
                {
                    joinWhereClausePhysSearch.Add(
                        deficiencyTable[docdeficiency.Columns.PHYSASSIGNEDNUM],
                        ph.UserID,
                        Connector.Or);
                }
                else
                    return new DocumentDeficiencyList();
                joinWhereClause.Add(joinWhereClausePhysSearch);
                // When ResidentOnlyAccessDays is positive, the status filter becomes an OR of four
                // deficiency groups built by helper methods, and a deficiency in any of them
                // qualifies. At zero or below, the single condition from getDeficiencyStatus is
                // used instead.
                if (this.ResidentOnlyAccessDays > 0)
                {
                    JoinWhereClause whereClauseDeficiencyStatus =
                        new JoinWhereClause();
                    whereClauseDeficiencyStatus.Add(
                        getNonTranscriptionDeficiencies(deficiencyTable));
                    whereClauseDeficiencyStatus.Add(
                        this.GetDualTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getAcceptedDualTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    joinWhereClause.Add(whereClauseDeficiencyStatus);
                }
                else
                    joinWhereClause.Add(
                        getDeficiencyStatus(deficiencyTable));
            }

            // Optional filters are added only when supplied; a null or empty mrn or chartIDNumber
            // adds no condition.
            if (StringUtils.IsNotNullOrEmpty(mrn))
            {
                joinWhereClause.Add(chartTable[chart.Columns.MEDRECNUMBER], mrn);
            }

            if (StringUtils.IsNotNullOrEmpty(chartIDNumber))
            {
                joinWhereClause.Add(chartTable[chart.Columns.CHTIDNUMBER], chartIDNumber);
            }

            // if a deficiency id is included as part of the query
            if (deficiencyID != -1)
            {
                // The default of -1 skips this filter; any other value, including 0, restricts the
                // result to that one deficiency number.
                joinWhereClause.Add(deficiencyTable[chartdeficiency.Columns.DFCYNUM], deficiencyID);
            }

            // The location filter receives the top-level clause and the deficiency type column, so
            // whatever it adds for deficiencyLocation is combined with the filters already built.
            var filter = new DeficiencyDataAccessFilter(this.Session);
            filter.FilterOnDeficiencyLocationAgainstColumn(
                joinWhereClause,
                deficiencyTable,
                docdeficiency.Columns.DFCYTYPE,
                deficiencyLocation);

            // Restricting chartanalysis.MRCONTROLSYS to MRMS keeps charts under any other control
            // system out of the result, as in the other two searches.
            JoinWhereClause joinWhereClauseHealthInfoSys = new JoinWhereClause();
            joinWhereClauseHealthInfoSys.Add(
                chartAnalysisTable[chartanalysis.Columns.MRCONTROLSYS],
                Convert.ToInt64(MedicalControlSystem.MRMS));
            joinWhereClause.Add(joinWhereClauseHealthInfoSys);
            // Rows are sorted by medical record number, then chart number, then deficiency type,
            // so the deficiencies for one chart come back together.
            JoinOrderClause orderBy = new JoinOrderClause();
            orderBy.Add(chartTable[chart.Columns.MEDRECNUMBER], OrderType.Ascending);
            orderBy.Add(
                deficiencyTable[docdeficiency.Columns.CHTNUM],
                OrderType.Ascending);
            orderBy.Add(
                deficiencyTable[docdeficiency.Columns.DFCYTYPE],
                OrderType.Ascending);
            // The outermost join is passed so that the columns selected from all four tables,
            // including the level abbreviation, are returned.
            return this.NewDataOperation().SelectList<DocumentDeficiencyList>(
                joinWithDelinquentLevelTable,
                joinWhereClause,
                orderBy);
        }

        /// <summary>
        /// Runs the same search as GetDeficienciesForIntegrationByPhysician, but reads its inputs
        /// from a Hashtable keyed "PhysicianUserName", "MRMNumber", "AccountNum" and
        /// "DeficiencyID". It joins no delinquency level table and applies no location filter. A
        /// missing key reads as null, and Convert.ToString turns null into an empty string, so a
        /// missing MRN or account key adds no filter.
        /// </summary>
        internal DocumentDeficiencyList GetDeficiencies(Hashtable requestInfo)
        {
            // The deficiency, chart and chart analysis joins mirror the integration search, so
            // both searches select the same columns apart from the level name.
            JoinTable deficiencyTable =
                new JoinTable(typeof(docdeficiency));
            JoinTable chartTable =
                new JoinTable(typeof(chart));
            Join chartDeficiencyJoinTable =
                new Join(deficiencyTable, chartTable);
            chartDeficiencyJoinTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.CHTNUM],
                chartTable[chart.Columns.CHTNUM]);
            chartDeficiencyJoinTable.AddSelectColumns(deficiencyTable.Columns);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.MEDRECNUMBER]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.CHTIDNUMBER]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.ADMITDATE]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.DISCHARGEDATE]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.PTFIRSTNAME]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.PTMIDDLENAME]);
            chartDeficiencyJoinTable.AddSelectColumn(
                chartTable[chart.Columns.PTLASTNAME]);

            JoinTable chartAnalysisTable =
                new JoinTable(typeof(chartanalysis));
            Join joinWithChartAnalysisTable =
                new Join(chartDeficiencyJoinTable, chartAnalysisTable);
            joinWithChartAnalysisTable.AddSelectColumn(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS]);
            joinWithChartAnalysisTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.CHTNUM],
                chartAnalysisTable[chartanalysis.Columns.CHTNUM]);

            // Chart status is limited to delinquent or complete, grouped in its own clause as in
            // the integration search.
            JoinWhereClause joinWhereClause = new JoinWhereClause();
            JoinWhereClause joinWhereClauseStatus = new JoinWhereClause();
            joinWhereClauseStatus.Add(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS],
                (int)ChartStatus.DELINQUENT_CHART);
            joinWhereClauseStatus.Add(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS],
                (int)ChartStatus.Complete_Chart,
                Connector.Or);
            joinWhereClause.Add(joinWhereClauseStatus);
            // An absent PhysicianUserName becomes an empty string and is passed to the lookup as
            // is; a null result raises MedicalRecordsInvalidOptionException with that name.
            string physicianUserName =
                Convert.ToString(requestInfo["PhysicianUserName"]);
            Physician ph = Physician.FromUserName(this.Session, physicianUserName);
            if (ph == null)
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_PHYSICIAN_NOT_FOUND", physicianUserName));
            JoinWhereClause joinPhysicianSearch = new JoinWhereClause();
            joinPhysicianSearch.Add(
                chartAnalysisTable[chartanalysis.Columns.PHYSUSERNUM],
                ph.UserID);
            joinWhereClause.Add(joinPhysicianSearch);
            // Residents get the pending deficiencies assigned to them; any other physician goes
            // through the rights check and status grouping below.
            if (ph.IsResident)
            {
                joinWhereClause.Add(
                    deficiencyTable[docdeficiency.Columns.DFCYSTATUS],
                    (int)DeficiencyStatus.PENDING);
                joinWhereClause.Add(
                    deficiencyTable[docdeficiency.Columns.RESASSIGNEDNUM],
                    ph.UserID);
            }
            else
            {
                JoinWhereClause joinWhereClausePhysSearch =
                    new JoinWhereClause();
                // Lacking full rights for the physician ends the search with an empty list and no
                // query.
                if (this.HasFullRightsForPhysician(ph.UserID))
                {
                    joinWhereClausePhysSearch.Add(
                        deficiencyTable[docdeficiency.Columns.PHYSASSIGNEDNUM],
                        ph.UserID,
                        Connector.Or);
                }
                else
                    return new DocumentDeficiencyList();
                joinWhereClause.Add(joinWhereClausePhysSearch);
                // A positive ResidentOnlyAccessDays widens the status filter to the OR of four
                // groups; otherwise getDeficiencyStatus supplies the single status condition.
                if (this.ResidentOnlyAccessDays > 0)
                {
                    JoinWhereClause whereClauseDeficiencyStatus =
                        new JoinWhereClause();
                    whereClauseDeficiencyStatus.Add(
                        getNonTranscriptionDeficiencies(deficiencyTable));
                    whereClauseDeficiencyStatus.Add(
                        this.GetDualTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getAcceptedDualTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    joinWhereClause.Add(whereClauseDeficiencyStatus);
                }
                else
                    joinWhereClause.Add(
                        getDeficiencyStatus(deficiencyTable));
            }
            // MRMNumber filters on the chart's medical record number and AccountNum on its chart
            // ID number, each only when non-empty.
            string strMRNVal =
                Convert.ToString(requestInfo["MRMNumber"]);
            if (StringUtils.IsNotNullOrEmpty(strMRNVal))
            {
                joinWhereClause.Add(chartTable[chart.Columns.MEDRECNUMBER], strMRNVal);
            }
            string strAcctVal =
                Convert.ToString(requestInfo["AccountNum"]);
            if (StringUtils.IsNotNullOrEmpty(strAcctVal))
            {
                joinWhereClause.Add(chartTable[chart.Columns.CHTIDNUMBER], strAcctVal);
            }
            // if a deficiency id is included as part of the query
            long deficiencyID = requestInfo["DeficiencyID"] == null ? -1 :
                Convert.ToInt64(requestInfo["DeficiencyID"]);
            // A missing key is treated as -1, so no deficiency number filter is applied.
            if (deficiencyID != -1)
            {
                // A non-null DeficiencyID must convert to a long. For example, the string "42"
                // yields 42 and filters to that deficiency, while a stored -1 behaves like a
                // missing key. A non-numeric string makes Convert.ToInt64 throw before any query
                // runs.
                joinWhereClause.Add(
                    deficiencyTable[chartdeficiency.Columns.DFCYNUM],
                    deficiencyID);
            }

            // Only charts under MRMS control are returned.
            JoinWhereClause joinWhereClauseHealthInfoSys = new JoinWhereClause();
            joinWhereClauseHealthInfoSys.Add(
                chartAnalysisTable[chartanalysis.Columns.MRCONTROLSYS],
                Convert.ToInt64(MedicalControlSystem.MRMS));
            joinWhereClause.Add(joinWhereClauseHealthInfoSys);
            // Uses the same ordering as the integration search: medical record number, then chart
            // number, then deficiency type.
            JoinOrderClause orderBy = new JoinOrderClause();
            orderBy.Add(chartTable[chart.Columns.MEDRECNUMBER], OrderType.Ascending);
            orderBy.Add(
                deficiencyTable[docdeficiency.Columns.CHTNUM],
                OrderType.Ascending);
            orderBy.Add(
                deficiencyTable[docdeficiency.Columns.DFCYTYPE],
                OrderType.Ascending);
            // The chart analysis join is the outermost one here, so the result carries the
            // deficiency, chart and chart status columns.
            return this.NewDataOperation().SelectList<DocumentDeficiencyList>(
                joinWithChartAnalysisTable,
                joinWhereClause,
                orderBy);
        }

        /// <summary>
        /// Returns deficiencies for the deficiency view across one or more physicians. Each row
        /// adds the delinquency level name and colour, chart and patient columns, the assigned
        /// resident's full name, the related item number and page details. isProxy skips the
        /// per-physician rights check. physicians must not be null, because Count is read directly;
        /// an empty list returns an empty result without querying.
        /// </summary>
        internal DocumentDeficiencyList GetDeficiencyViewDeficiencies(
            PhysicianList physicians,
            bool isProxy)
        {
            JoinTable deficiencyTable =
                new JoinTable(typeof(docdeficiency));
            JoinTable delinquentLevelTable =
                new JoinTable(typeof(delinquencylevel));
            // Here the chain starts with the deficiency joined to delinquencylevel, selecting the
            // level's abbreviated name and colour alongside every deficiency column.
            Join chartDeficiencyJoinTable =
                new Join(deficiencyTable, delinquentLevelTable);
            chartDeficiencyJoinTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.DELINQLEVEL],
                delinquentLevelTable[delinquencylevel.Columns.DELINQLEVEL]);
            chartDeficiencyJoinTable.AddSelectColumns(deficiencyTable.Columns);
            chartDeficiencyJoinTable.AddSelectColumn(
                delinquentLevelTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            chartDeficiencyJoinTable.AddSelectColumn(
                delinquentLevelTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            JoinTable chartTable =
                new JoinTable(typeof(chart));
            // The chart is joined on CHTNUM for its ID, record, MPI and facility numbers, patient
            // names and dates.
            Join joinWithChartTable =
                new Join(chartDeficiencyJoinTable, chartTable);
            joinWithChartTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.CHTNUM],
                chartTable[chart.Columns.CHTNUM]);
            joinWithChartTable.AddSelectColumn(
                chartTable[chart.Columns.CHTIDNUMBER]);
            joinWithChartTable.AddSelectColumn(
                chartTable[chart.Columns.MEDRECNUMBER]);
            joinWithChartTable.AddSelectColumn(
                chartTable[chart.Columns.MPINUMBER]);
            joinWithChartTable.AddSelectColumn(
                chartTable[chart.Columns.FACILITYNUM]);
            joinWithChartTable.AddSelectColumn(
                chartTable[chart.Columns.PTFIRSTNAME]);
            joinWithChartTable.AddSelectColumn(
                chartTable[chart.Columns.PTLASTNAME]);
            joinWithChartTable.AddSelectColumn(
                chartTable[chart.Columns.DISCHARGEDATE]);
            joinWithChartTable.AddSelectColumn(
                chartTable[chart.Columns.ADMITDATE]);

            JoinTable physicianTable =
                new JoinTable(typeof(physicianinfo));
            // The physicianinfo join is LeftOuter on RESASSIGNEDNUM. A deficiency with no assigned
            // resident, or whose resident has no physicianinfo row, still comes back, just without
            // a resident name.
            Join joinWithPhysicianInfoTable =
                new Join(joinWithChartTable, physicianTable, JoinType.LeftOuter);
            joinWithPhysicianInfoTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.RESASSIGNEDNUM],
                physicianTable[physicianinfo.Columns.USERNUM]);
            joinWithPhysicianInfoTable.AddSelectColumn(
                physicianTable[physicianinfo.Columns.FULLPHYSNAME]);

            JoinTable dataTable =
                new JoinTable(typeof(chartxitemdata));
            // chartxitemdata is joined on the deficiency's ITEMNUM to supply the related item
            // number.
            Join joinWithDataTable =
                new Join(joinWithPhysicianInfoTable, dataTable);
            joinWithDataTable.AddSelectColumn(
                dataTable[chartxitemdata.Columns.RELATEDITEMNUM]);
            joinWithDataTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.ITEMNUM],
                dataTable[chartxitemdata.Columns.ITEMNUM]);

            JoinTable documentTable =
                new JoinTable(typeof(itemdata));
            Join joinWithDocumentTable =
                new Join(joinWithDataTable, documentTable);
            joinWithDocumentTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.ITEMNUM],
                documentTable[itemdatapage.Columns.ITEMNUM]);

            JoinTable pageTable =
                new JoinTable(typeof(itemdatapage));
            // The page join matches both the item number and the revision held in
            // itemdata.MAXDOCREV, so pages come from that revision only. A document with several
            // such pages yields one row per page for the same deficiency.
            Join joinWithPageTable =
                new Join(joinWithDocumentTable, pageTable);
            joinWithPageTable.Condition.Add(
                documentTable[itemdata.Columns.MAXDOCREV],
                pageTable[itemdatapage.Columns.DOCREVNUM]);
            joinWithPageTable.Condition.Add(
                documentTable[docdeficiency.Columns.ITEMNUM],
                pageTable[itemdatapage.Columns.ITEMNUM]);
            joinWithPageTable.AddSelectColumn(
                pageTable[itemdatapage.Columns.FILETYPENUM]);
            joinWithPageTable.AddSelectColumn(
                pageTable[itemdatapage.Columns.ITEMPAGENUM]);

            JoinTable chartAnalysisTable =
                new JoinTable(typeof(chartanalysis));
            // Chart analysis is joined last and is the join passed to the select, so its CHTSTATUS
            // column and all earlier selections are returned.
            Join joinWithChartAnalysisTable =
                new Join(joinWithPageTable, chartAnalysisTable);
            joinWithChartAnalysisTable.AddSelectColumn(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS]);
            joinWithChartAnalysisTable.Condition.Add(
                deficiencyTable[docdeficiency.Columns.CHTNUM],
                chartAnalysisTable[chartanalysis.Columns.CHTNUM]);
            JoinWhereClause joinWhereClause = new JoinWhereClause();
            JoinWhereClause joinWhereClauseStatus = new JoinWhereClause();
            joinWhereClauseStatus.Add(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS],
                (int)ChartStatus.DELINQUENT_CHART);
            joinWhereClauseStatus.Add(
                chartAnalysisTable[chartanalysis.Columns.CHTSTATUS],
                (int)ChartStatus.Complete_Chart,
                Connector.Or);
            joinWhereClause.Add(joinWhereClauseStatus);
            // The resident branch is used only when the list holds exactly one physician who is a
            // resident. A resident among several physicians goes through the PHYSASSIGNEDNUM
            // branch like any other physician.
            if (physicians.Count == 1 && physicians[0].IsResident)
            {
                joinWhereClause.Add(
                    deficiencyTable[docdeficiency.Columns.DFCYSTATUS],
                    (int)DeficiencyStatus.PENDING);
                joinWhereClause.Add(
                    deficiencyTable[docdeficiency.Columns.RESASSIGNEDNUM],
                    physicians[0].UserID);
            }
            else
            {
                JoinWhereClause physicianCompare = new JoinWhereClause();
                // Each physician the caller may act for is ORed in. Physicians without rights are
                // skipped silently, and an empty list is returned when none remain.
                bool anyPhysicianAdded = false;
                foreach (Physician ph in physicians)
                {
                    // For example, with physicians A (full rights) and B (no rights) and isProxy
                    // false, only A's PHYSASSIGNEDNUM test is ORed in and B is skipped. With B
                    // alone in the list, the method returns an empty list right here.
                    if (isProxy || this.HasFullRightsForPhysician(ph.UserID))
                    {
                        anyPhysicianAdded = true;
                        physicianCompare.Add(
                            deficiencyTable[
                                docdeficiency.Columns.PHYSASSIGNEDNUM],
                            ph.UserID,
                            Connector.Or);
                    }
                    else if (physicians.Count == 1)
                        return new DocumentDeficiencyList();
                }
                // Catches lists where every physician was skipped, including an empty list, so an
                // empty OR group is not sent to the query.
                if (!anyPhysicianAdded)
                    return new DocumentDeficiencyList();
                joinWhereClause.Add(physicianCompare);
                // The status filter depends on two settings. Both positive gives six ORed groups
                // covering transcription and signature cases. Only ResidentOnlyAccessDays positive
                // gives the four transcription groups used by the other searches. Only
                // ScndrySignerOnlyAccessDays positive gives three signature groups, and neither
                // falls back to getDeficiencyStatus.
                if (this.ResidentOnlyAccessDays > 0 &&
                    this.ScndrySignerOnlyAccessDays > 0)
                {
                    JoinWhereClause whereClauseDeficiencyStatus =
                        new JoinWhereClause();
                    whereClauseDeficiencyStatus.Add(
                        getNonTranscriptionAndNonSignatureDeficiencies(deficiencyTable));
                    whereClauseDeficiencyStatus.Add(
                        this.GetDualTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getAcceptedDualSignatureDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getAcceptedDualTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        this.getDualSignatureDeficiencies(deficiencyTable),
                        Connector.Or);
                    joinWhereClause.Add(whereClauseDeficiencyStatus);
                }
                else if (this.ResidentOnlyAccessDays > 0)
                {
                    // Uses the same four groups as the single-physician searches.
                    JoinWhereClause whereClauseDeficiencyStatus =
                        new JoinWhereClause();
                    whereClauseDeficiencyStatus.Add(
                        getNonTranscriptionDeficiencies(deficiencyTable));
                    whereClauseDeficiencyStatus.Add(
                        this.GetDualTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getAcceptedDualTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getTranscriptionDeficiencies(deficiencyTable),
                        Connector.Or);
                    joinWhereClause.Add(whereClauseDeficiencyStatus);
                }
                else if (this.ScndrySignerOnlyAccessDays > 0)
                {
                    // Signature-only variant: non-dual-signature deficiencies OR dual-signature
                    // ones OR accepted dual-signature ones.
                    JoinWhereClause whereClauseDeficiencyStatus =
                        new JoinWhereClause();
                    whereClauseDeficiencyStatus.Add(
                        getNonDualSignatureDeficiencies(deficiencyTable));
                    whereClauseDeficiencyStatus.Add(
                        this.getDualSignatureDeficiencies(deficiencyTable),
                        Connector.Or);
                    whereClauseDeficiencyStatus.Add(
                        getAcceptedDualSignatureDeficiencies(deficiencyTable),
                        Connector.Or);
                    joinWhereClause.Add(whereClauseDeficiencyStatus);
                }
                else
                    joinWhereClause.Add(
                        getDeficiencyStatus(deficiencyTable));
            }

            // The MRMS control system restriction applies on every branch, the resident branch
            // included.
            JoinWhereClause joinWhereClauseHealthInfoSys = new JoinWhereClause();
            joinWhereClauseHealthInfoSys.Add(
                chartAnalysisTable[chartanalysis.Columns.MRCONTROLSYS],
                Convert.ToInt64(MedicalControlSystem.MRMS));
            joinWhereClause.Add(joinWhereClauseHealthInfoSys);
            // Sorted by HOURSTILLSUSPEN ascending, so the smallest values come first.
            JoinOrderClause orderBy = new JoinOrderClause();
            orderBy.Add(
                deficiencyTable[docdeficiency.Columns.HOURSTILLSUSPEN],
                OrderType.Ascending);
            return this.NewDataOperation().SelectList<DocumentDeficiencyList>(
                joinWithChartAnalysisTable,
                joinWhereClause,
                orderBy);
        }
    }
}
