using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Data access route for Physician objects.
    /// </summary>
    internal class PhysicianDataAccess : DataAccessBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="PhysicianDataAccess"/>.
        /// </summary>
        /// <param name="datasourceName">Datasource name</param>
        public PhysicianDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// Creates a new instance of <see cref="PhysicianDataAccess"/>.
        /// </summary>
        /// <param name="session">The session object</param>
        public PhysicianDataAccess(Session session) : base(session.DataSourceName) => _session = session;
        /// <summary>
        /// Stays null when the instance is built from a datasource name alone; the consulting
        /// physician and deficiency methods below read _session.DataSourceName and need the Session
        /// constructor.
        /// </summary>
        private Session _session;
        protected Session Session => _session;

        /// <summary>
        /// Gets the complete list of Physician objects defined on the system.
        /// </summary>
        /// <returns>List of Physician objects</returns>
        /// <example>
        /// This method is used by the <see cref="Physician.GetAllPhysicians(string)"/> method to
        /// fetch the complete list of physicians on this system for inclusion in the physician object cache.
        /// This method has no known external callers.
        /// </example>
        internal PhysicianList GetPhysicians()
        {
            // The single parameter 0 fills the GreaterThan placeholder, so only rows with USERNUM
            // above zero are returned.
            return _getPhysiciansQuery
                .ExecuteListAs<PhysicianList>(NewDataOperation(), 0);
        }
        /// <summary>
        /// Static and shared by all instances; the Value placeholder is bound at execution time,
        /// never at build time.
        /// </summary>
        private static IQuery _getPhysiciansQuery = Select
            .From<physicianinfo>()
            .Where.Column(physicianinfo.Columns.USERNUM).GreaterThan.Value
            .EndQuery;


        /// <summary>
        /// Select a particular physician object by user name.
        /// </summary>
        /// <param name="fullName">This identifies the physician (e.g., "Doe, Jane")</param>
        /// <returns>The matching user is returned; or null if not found.</returns>
        /// <example>
        /// This method is called by the <see cref="Physician.ReadPhysician(string, string)"/> method to
        /// read in a single physician by name.
        /// </example>
        internal Physician GetPhysicianFromFullName(string fullName)
        {
            // Returns null when no row matches; the name must match the stored full name exactly,
            // as the query uses Equals.
            return _getPhysicianFromFullNameQuery
                .ExecuteAs<Physician>(NewDataOperation(), fullName);
        }
        private static IQuery _getPhysicianFromFullNameQuery = Select
            .From<physicianinfo>()
            .Where.Column(physicianinfo.Columns.FULLPHYSNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// Select a particular physician object by physician ID number.
        /// </summary>
        /// <param name="physicianId">The physician ID number</param>
        /// <returns>The matching user is returned; or null if not found.</returns>
        /// <example>
        /// This method is called by the <see cref="Physician.ReadPhysician(string, string)"/> method to
        /// read in a single physician by ID number.
        /// </example>
        internal Physician GetPhysicianFromPhysicianId(string physicianId)
        {
            // The physician ID is passed as a string and compared with PHYSNUMBER, not with
            // USERNUM.
            return _getPhysicianFromPhysicianIdQuery
                .ExecuteAs<Physician>(NewDataOperation(), physicianId);
        }
        private static IQuery _getPhysicianFromPhysicianIdQuery = Select
            .From<physicianinfo>()
            .Where.Column(physicianinfo.Columns.PHYSNUMBER).Equals.Value
            .EndQuery;

        /// <summary>
        /// Select all Physicians that have been added to a Chart's Consulting Physicians grid.
        /// </summary>
        /// <param name="chartId">The chart ID</param>
        /// <returns>A list of Physician objects</returns>
        /// <example>The <see cref="Chart.Load"/> method calls this method 
        /// select all the Physicians for a Chart.</example>
        internal PhysicianList GetConsultingPhysicians(long chartId)
        {
            var physicianList = new PhysicianList();

            // One round trip for a single chart; Distinct in the query keeps a physician listed
            // once even with several log rows for that chart.
            var aggregteData = _getConsultingPhysiciansFromChartIDQuery
                .ExecuteList(NewDataOperation(), chartId);

            // Each converted physician is stamped with this session's datasource so later loads or
            // saves go to the same database.
            physicianList.AddRange(
                aggregteData.As<physicianinfo, Physician>(p => { p.DataSourceName = _session.DataSourceName; }));

            return physicianList;
        }

        /// <summary>
        /// Select all Physcians that have been added to multiple Charts' Consulting Physicians grid.
        /// </summary>
        internal PhysicianList GetConsultingPhysicians(IEnumerable<long> chartIDs)
        {
            PhysicianList physicianList = new PhysicianList();
            // Chart IDs are split into slices so each IN clause stays within the size one query
            // accepts; an empty input runs no query and returns an empty list.
            foreach (var inClauseList in chartIDs.Slice().AsInClauseList())
            {
                // Distinct applies per slice only, so a physician consulting on charts in
                // different slices can appear more than once here.
                physicianList.AddRange(getConsultingPhysiciansForSlice(inClauseList));
            }

            return physicianList;
        }
        private PhysicianList getConsultingPhysiciansForSlice(InClauseList chartIDs)
        {
            var aggregateData = _getConsultingPhysiciansFromChartIDsQuery
                .ExecuteList(NewDataOperation(), chartIDs);
            var physicianList = new PhysicianList();
            physicianList.AddRange(
                aggregateData.As<physicianinfo, Physician>(physician => { physician.DataSourceName = _session.DataSourceName; }));
            return physicianList;
        }

        /// <summary>
        /// Reads the consltphysacclog table, unlike the Provider dropdown query below, which reads
        /// consltphysacc.
        /// </summary>
        private static IQuery _getConsultingPhysiciansFromChartIDQuery = Select
            .Distinct.From<physicianinfo>().InnerJoin<consltphysacclog>().On
            .Column(consltphysacclog.Columns.CONSULTPHYSNUM).Equals.Column(physicianinfo.Columns.USERNUM)
            .Where.Column(consltphysacclog.Columns.CHTNUM).Equals.Value
            .EndQuery;

        private static IQuery _getConsultingPhysiciansFromChartIDsQuery = Select
            .Distinct.From<physicianinfo>().InnerJoin<consltphysacclog>().On
            .Column(consltphysacclog.Columns.CONSULTPHYSNUM).Equals.Column(physicianinfo.Columns.USERNUM)
            .Where.Column(consltphysacclog.Columns.CHTNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Fetch a complete list of consulting physicians assigned to the Provider dropdowns on the given charts.
        /// </summary>
        /// <param name="chartIDs">IDs of relevant charts</param>
        /// <example>
        /// This is the only place where there's a unique query between Consulting Physicians on Provider Dropdowns 
        /// and Consulting Physicians on the Chart Consulting Physicians section (go figure). The <see cref="Chart.RefreshConsultingPhysiciansAssignedToProviders"/>
        /// method calls this query to select all Consulting Physicians currently listed on the chart Provider dropdowns.
        /// </example>
        internal Dictionary<long, HashSet<Physician>> GetActiveConsultingPhysiciansByChartID(
            IEnumerable<long> chartIDs)
        {
            // Physicians are resolved from the full cached list rather than joined in SQL; the
            // second argument is passed as true.
            var allPhysicians = Physician.GetAllPhysicians(_session.DataSourceName, true);
            var chartList = new Dictionary<long, HashSet<Physician>>();

            // Same slicing as GetConsultingPhysicians so large chart sets stay within the IN
            // clause limit.
            foreach (var slice in chartIDs.Slice().AsInClauseList())
            {
                foreach (ConsultingPhysicianAccess item in _getActiveConsultingPhysiciansFromChartIDsQuery
                    .ExecuteListAs<ConsultingPhysicianAccessList>(NewDataOperation(), slice))
                {
                    // Creates the set on the first row for a chart; charts with no rows never get
                    // a key in the result.
                    if (!chartList.TryGetValue(item.ChartID, out var physicianSet))
                    {
                        physicianSet = new HashSet<Physician>();
                        chartList.Add(item.ChartID, physicianSet);
                    }
                    // The HashSet drops duplicate physicians per chart; if Find returns no match
                    // for an ID, whatever it returns is added as is.
                    physicianSet.Add(allPhysicians.Find(item.ConsultingPhysicianID));
                }
            }

            return chartList;
        }

        /// <summary>
        /// Only the chart and physician number columns are selected, which is all the loop above
        /// needs.
        /// </summary>
        private static IQuery _getActiveConsultingPhysiciansFromChartIDsQuery = Select
            .Columns(consltphysacc.Columns.CHTNUM, consltphysacc.Columns.CONSULTPHYSNUM)
            .From<consltphysacc>()
            .Where.Column(consltphysacc.Columns.CHTNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Update an existing Physician object in the database.
        /// </summary>
        /// <param name="physician">The Physician object</param>
        /// <see cref="Physician.Save"/>
        /// <example>
        /// This data routine method is called from the <see cref="Physician.Save"/> method.
        /// </example>
        internal void Update(Physician physician)
        {
            var op = NewDataOperation();
            //
            // Update the database row.
            //
            var whereClause = new WhereClause();
            // The row is matched by USERNUM, so UserID must be set on the physician before
            // updating.
            whereClause.Add(physicianinfo.Columns.USERNUM, physician.UserID);
            op.Update(physician, whereClause);

            // Writing a ConfigUpdate row for "physicianinfo" after the change records that the
            // physician table changed, using local time.
            var configUpdate = new ConfigUpdate
            {
                ConfigTableName = "physicianinfo",
                LogDate = DateTime.Now
            };
            // Both statements use the same data operation, op, created above.
            op.Insert(configUpdate);
        }

        /// <summary>
        /// Insert a new Physician object into the database.
        /// </summary>
        /// <param name="physician">The Physician object</param>
        /// <example>
        /// This method is called from the base class <see cref="DataObject.Save"/> method.
        /// </example>
        internal void Insert(Physician physician)
        {
            var op = NewDataOperation();
            //
            // Insert new record into the database.
            //
            op.Insert(physician);

            // Same change record as in Update, written after the insert.
            var configUpdate = new ConfigUpdate
            {
                ConfigTableName = "physicianinfo",
                LogDate = DateTime.Now
            };
            op.Insert(configUpdate);
        }

        /// <summary>
        /// Rejects Document Deficiency
        /// </summary>
        /// <remarks>
        ///  Note: Super important that we reset the note Type to the SetNoteType in the Documents table otherwise it will remain as the "PhysicianDeficiency"
        ///  or the "ResidentDeficiency"
        ///  that's connected to open deficiencies on the chart - which will make it difficult to dispose of it - in that it will always get labeled as an open deficiency.
        /// </remarks>
        internal void RejectDocumentDeficiency(DocumentDeficiency docDef, bool isResident)
        {
            long physicianUserNum = docDef.PhysicianAssignedID;
            long residentUserNum = docDef.ResidentAssignedID;
            long analysisRecordUserNumToFetch = isResident ? residentUserNum : physicianUserNum;
            // Secondary-only applies when the setting allows it and no physician is assigned (ID
            // 0); then a resident rejection has no physician analysis to refresh.
            bool isSecondaryOnlyDeficiency = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName).AllowSecondaryOnlyDeficiencies && docDef.PhysicianAssignedID == 0;
            ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(_session);
            // Analyses are read before the transaction starts; a null result means there is no
            // analysis row, and that update is skipped below.
            ChartAnalysis chartAnalysis = chartAnalysisDataAccess.GetAnalysis(docDef.ChartID, analysisRecordUserNumToFetch);
            ChartAnalysis secondaryAnalysis = null;

            if (isResident)
            {
                if (!isSecondaryOnlyDeficiency)
                {
                    // if the deficiency is for the resident, also check if there are any open for the phys so we can update that analysis table as well
                    secondaryAnalysis = chartAnalysisDataAccess.GetAnalysis(docDef.ChartID, physicianUserNum);
                }
            }
            else
            {
                // if the deficiency is for the physician, also check if there are any open for the resident so we can update that analysis table as well
                if (residentUserNum > 0)
                    secondaryAnalysis = chartAnalysisDataAccess.GetAnalysis(docDef.ChartID, residentUserNum);
            }

            using (TransactionScope transaction = ObtainTransactionScope())
            {
                // The deficiency is saved first so the open deficiency status recomputed below
                // sees the rejection.
                docDef.Save(MedicalControlSystem.MRMS);
                // Must follow the save and come before the analysis refresh, as the remarks
                // explain.
                docDef.ResetNoteTypeForRejectDeficiency();
                if (chartAnalysis != null)
                {
                    chartAnalysis.UpdateOpenDeficiencyStatus();
                }
                if (secondaryAnalysis != null)
                {
                    secondaryAnalysis.UpdateOpenDeficiencyStatus();
                }

                DeficiencyTransactionLog deficiencyTransactionLog =
                    new DeficiencyTransactionLog(_session, docDef.ChartID, DeficiencyTransactionLogAction.DeficiencyRejected)
                    {
                        DocumentID = docDef.DocumentID,
                        DeficiencyID = docDef.ID
                    };
                // The log entry is written inside the same transaction, so it exists only if the
                // rejection commits.
                deficiencyTransactionLog.Save();

                // Leaving the using block without Commit discards every write above.
                transaction.Commit();
            }            
        }

        /// <summary>
        /// Rejects chart deficiency (no documentid on object)
        /// </summary>
        public void RejectChartDeficiency(ChartDeficiency chtDef, bool isResident)
        {
            long physicianUserNum = chtDef.PhysicianAssignedID;
            long residentUserNum = chtDef.ResidentAssignedID;
            long analysisRecordUserNumToFetch = isResident ? residentUserNum : physicianUserNum;
            // Same secondary-only rule as for document deficiencies: the setting is on and no
            // physician is assigned.
            bool isSecondaryOnlyDeficiency = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName).AllowSecondaryOnlyDeficiencies && chtDef.PhysicianAssignedID == 0;
            ChartAnalysisDataAccess chartAnalysisDataAccess = new ChartAnalysisDataAccess(_session);
            ChartAnalysis analysis = chartAnalysisDataAccess.GetAnalysis(chtDef.ChartID, analysisRecordUserNumToFetch);
            ChartAnalysis secondaryAnalysis = null;

            if (isResident)
            {
                if (!isSecondaryOnlyDeficiency)
                {
                    // if the deficiency is for the resident, also check if there are any open for the phys so we can update that analysis table as well
                    secondaryAnalysis = chartAnalysisDataAccess.GetAnalysis(chtDef.ChartID, physicianUserNum);
                }
            }
            else
            {
                // if the deficiency is for the physician, also check if there are any open for the resident so we can update that analysis table as well
                if (residentUserNum > 0)
                    secondaryAnalysis = chartAnalysisDataAccess.GetAnalysis(chtDef.ChartID, residentUserNum);
            }

            using (TransactionScope transaction = ObtainTransactionScope())
            {
                chtDef.Save();
                // Exception log entries for this chart deficiency are removed along with the
                // rejection, inside the same transaction.
                DeficiencyExceptionLog.Delete(_session, chtDef);

                if (analysis != null)
                {
                    analysis.UpdateOpenDeficiencyStatus();
                }
                if (secondaryAnalysis != null)
                {
                    secondaryAnalysis.UpdateOpenDeficiencyStatus();
                }

                DeficiencyTransactionLog deficiencyTransactionLog =
                new DeficiencyTransactionLog(_session, chtDef.ChartID, DeficiencyTransactionLogAction.DeficiencyRejected)
                {
                    DeficiencyID = chtDef.ID
                };
                deficiencyTransactionLog.Save();

                transaction.Commit();
            }
            
        }

        /// <summary>
        /// Attaches the session only when one was given, so datasource-only instances run without
        /// it.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
                obj.SessionObject = _session;
        }
    }
}
