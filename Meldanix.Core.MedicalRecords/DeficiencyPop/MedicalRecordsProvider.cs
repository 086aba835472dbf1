/*
 * Adapts the core Medical Records data layer to the deficiency pop-up interfaces for one session.
 * Each method forwards to a static lookup using the session or its data source name. Chart,
 * medical record and MPI results are wrapped in the pop-up's own types. System settings are read
 * once in the constructor, so the three settings properties reflect that snapshot for the
 * provider's lifetime. Sorting is bridged by a nested comparer that unwraps pop-up deficiencies to
 * their backing deficiencies.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class MedicalRecordsProvider : IMedicalRecordsProvider
    {
        private readonly Session _session;
        /// <summary>
        /// Loaded from the session's data source at construction and not refreshed by this class.
        /// </summary>
        private readonly MedicalSystemSettings _medicalSystemSettings;

        #region Constructor

        public MedicalRecordsProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
            _medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
        }

        #endregion Constructor

        #region DB Connected Methods

        public IChart GetChart(long chartID)
        {
            // Each call loads the chart and wraps it in a new DeficiencyPopChart.
            return new DeficiencyPopChart(MedicalRecords.Chart.GetChart(_session, chartID));
        }

        public IChartPhysicians GetChartPhysiciansFromID(long chartID)
        {
            return new ChartPhysicians(MedicalRecords.Chart.FromId(_session, chartID));
        }

        public IChart GetEpicChart(string chartIDNumber, string chartAssigningAuthority)
        {
            // Looks up by chart number and assigning authority within one fixed medical control
            // system, unlike GetChart, which takes an ID.
            return new DeficiencyPopChart(MedicalRecords.Chart.GetChart(_session, chartIDNumber, chartAssigningAuthority, MedicalControlSystem.Epic));
        }

        public IList<IDeficiency> GetDeficienciesForDeficiencyView(long physicianID)
        {
            // The core result is cast, not converted, to IList<IDeficiency>. The cast throws
            // InvalidCastException if the returned object does not implement that interface.
            return (IList<IDeficiency>)Core.MedicalRecords.Deficiency.GetDeficienciesForDeficiencyView(_session, physicianID);
        }

        public IEnumerable<DocumentDeficiency> GetDocumentDeficiencies(long documentID)
        {
            // Leaves out deficiencies that have no note or whose note text is null; the
            // null-conditional covers a missing Note.
            return Core.MedicalRecords.Deficiency.GetDocumentDeficiencies(_session, documentID).Where(d => d.Note?.Note != null);
        }

        public DocumentDeficiency GetDocumentDeficiency(long deficiencyID)
        {
            return DocumentDeficiency.GetDeficiency(_session, deficiencyID);
        }

        public MedicalFacilityList GetMedicalFacilities()
        {
            return Core.MedicalRecords.MedicalFacility.GetMedicalFacilities(_session.DataSourceName);
        }

        public MedicalFacility GetMedicalFacilityFromID(long facilityID)
        {
            return Core.MedicalRecords.MedicalFacility.FromID(_session, facilityID);
        }

        public Physician GetPhysicianFromID()
        {
            // Looks up the physician by the session user's ID, not by a passed-in value.
            return Physician.FromID(_session, _session.User.ID);
        }

        public DeficiencyRejectReasonList GetRejectReasons(long facilityID)
        {
            return DeficiencyRejectReason.GetRejectReasons(_session, facilityID);
        }

        public DisplayColumnCollection GetDisplayColumns(UIContextType uiContext)
        {
            return ColumnConfiguration.GetDisplayColumns(_session.DataSourceName, uiContext);
        }

        public void UpdateUserColumns(DisplayColumnCollection displayColumns, UIContextType uiContext)
        {
            UserColumn.UpdateUserColumns(_session, displayColumns, uiContext);
        }

        public void GetAndInitializeDisplayColumns(DisplayColumnCollection displayColumns, UIContextType uiContext)
        {
            // Reads the user's saved column settings for the context and applies them onto the
            // given collection, changing it in place.
            UserColumn.GetUserColumns(_session, uiContext).InitializeDisplayColumns(displayColumns);
        }

        public SortColumnList GetSortColumnsForDefaultSort(UIContextType uiContext)
        {
            // The default sort comes from the context's column configuration, converted to a sort
            // column list.
            return ColumnConfiguration.GetColumnConfigurationForDefaultSort(_session.DataSourceName, uiContext).AsSortColumnList();
        }

        public IComparer<IDeficiencyPopDeficiency> GetDeficiencyComparisonForSortColumns(SortColumnList sortColumns)
        {
            // The core comparison works on IDeficiency, so it is wrapped to compare pop-up
            // deficiencies through their backing deficiencies.
            return new DeficiencyPopDeficiencyComparer(
                Core.MedicalRecords.Deficiency.GetDeficiencyComparisonForSortColumns(sortColumns, _session.DataSourceName));
        }

        public bool HasMedicalRecordsPrivilege(long physicianID, MedicalRecordsPrivilegeType medicalRecordsPrivilegeType)
        {
            // Unlike the session-based privilege check in the analysis module, this asks about the
            // given physician ID.
            return Core.MedicalRecords.Privilege.HasPrivilege(_session, physicianID, medicalRecordsPrivilegeType);
        }

        public PhysicianList GetActiveCoveredPhysForLimitedCompletion(Physician physician)
        {
            return physician.GetActiveCoveredPhysForLimitedCompletion(_session);
        }

        public long GetCharactersPerLine(Document document)
        {
            // Characters per line come from the properties of the document's type.
            return DocumentTypeProperties.GetDocumentTypeProperties(document).CharactersPerLine;
        }

        public IUserOptions GetUserOptions()
        {
            return UserOptions.GetUserOptions(_session);
        }

        public IEnumerable<IChart> GetCharts(IEnumerable<long> chartIDs)
        {
            // The Select is deferred, so each enumeration of the result builds fresh
            // DeficiencyPopChart wrappers.
            return Meldanix.Core.MedicalRecords.Chart.GetChartsNoMRControlSys(_session, chartIDs).Select(chart => new DeficiencyPopChart(chart));
        }

        public IEnumerable<IMedicalRecord> GetMedicalRecords(IEnumerable<long> medicalRecordIDs)
        {
            return MedicalRecord.FromMRNIDList(_session, medicalRecordIDs)
                .Select(medRec => new DeficiencyPopMedicalRecord(medRec));
        }

        public IEnumerable<IMasterPatientIndex> GetMasterPatientIndexes(IEnumerable<long> mpiidList)
        {
            return MasterPatientIndex.FromMPIIDList(_session, mpiidList)
                .Select(mpiRec => new DeficiencyPopMasterPatientIndex(mpiRec));
        }

        /// <summary>
        /// Returns the ID of the first deficiency on the document that the given provider still
        /// holds, or null when none does. The local documentIDForDocument holds that deficiency ID.
        /// </summary>
        public long? GetDeficiencyIDForDocument(long documentID, IDeficiencyProvider activePhysicianDeficiencyProvider)
        {
            long? documentIDForDocument = null;
            // Unlike GetDocumentDeficiencies above, this query also keeps deficiencies without
            // notes.
            var documentDeficiency = Meldanix.Core.MedicalRecords.Deficiency.GetDocumentDeficiencies(_session, documentID)
                .Where(d => activePhysicianDeficiencyProvider.ContainsDeficiency(d.ID)).FirstOrDefault();

            if (documentDeficiency != null)
            {
                documentIDForDocument = documentDeficiency.ID;
            }

            return documentIDForDocument;
        }

        /// <summary>
        /// Compares two pop-up deficiencies by passing their BackingDeficiency values to the
        /// wrapped core comparer.
        /// </summary>
        private sealed class DeficiencyPopDeficiencyComparer : IComparer<IDeficiencyPopDeficiency>
        {
            private readonly IComparer<IDeficiency> _comparer;

            public DeficiencyPopDeficiencyComparer(IComparer<IDeficiency> deficiencyComparer)
            {
                Guard.VerifyArgumentNotNull(deficiencyComparer, nameof(deficiencyComparer));
                _comparer = deficiencyComparer;
            }

            public int Compare(IDeficiencyPopDeficiency x, IDeficiencyPopDeficiency y)
            {
                return _comparer.Compare(x.BackingDeficiency, y.BackingDeficiency);
            }
        }

        #endregion DB Connected Methods

        #region Properties

        /// <summary>
        /// Reads the patient window's documents-per-page value from the settings snapshot.
        /// </summary>
        public long DeficienciesPerPage => _medicalSystemSettings.PatientWindowDocumentsPerPage;

        public bool ForceSecondaryToSignBeforePhysician => _medicalSystemSettings.ForceSecondaryToSignBeforePhysician;

        public StringComparison StringComparisonForCaseSensitiveChartFields => _medicalSystemSettings.StringComparisonForCaseSensitiveChartFields;

        #endregion Properties
    }
}
