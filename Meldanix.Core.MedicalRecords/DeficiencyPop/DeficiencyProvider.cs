/*
 * Loads the deficiencies a physician's deficiency view shows, once, at construction. Raw
 * deficiencies from the medical records provider are wrapped with the assigning authorities of
 * their chart, medical record and master patient index. They are then passed through each filter
 * in order and stored by deficiency ID. Later calls only look up or remove entries in that
 * dictionary; nothing here reloads it.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class DeficiencyProvider : IDeficiencyProvider
    {
        private readonly IEnumerable<IDeficiencyFilter> _filters;
        private readonly long _physicianID;
        private readonly IMedicalRecordsProvider _medicalRecordsProvider;
        /// <summary>
        /// Keyed by deficiency ID. RemoveDeficiency shrinks it, so Deficiencies and DeficiencyCount
        /// reflect removals.
        /// </summary>
        private readonly IDictionary<long, IDeficiencyPopDeficiency> _deficiencies;

        public IEnumerable<IDeficiencyPopDeficiency> Deficiencies => _deficiencies.Values;

        public long DeficiencyCount => _deficiencies.Count;

        public DeficiencyProvider(IMedicalRecordsProvider medicalRecordsProvider, long physicianID, IEnumerable<IDeficiencyFilter> filters)
        {
            Guard.VerifyArgumentNotNull(medicalRecordsProvider, nameof(medicalRecordsProvider));
            Guard.VerifyArgumentNotNull(filters, nameof(filters));

            _medicalRecordsProvider = medicalRecordsProvider;
            _physicianID = physicianID;
            _filters = filters;
            _deficiencies = loadDeficiencies();
        }

        private IDictionary<long, IDeficiencyPopDeficiency> loadDeficiencies()
        {
            IEnumerable<IDeficiency> deficiencies = _medicalRecordsProvider.GetDeficienciesForDeficiencyView(_physicianID);

            IEnumerable<IDeficiencyPopDeficiency> deficienciesToDisplay = convertToIDeficiencyPopDeficiencies(deficiencies);

            // Each filter receives the previous filter's output, so the order of _filters matters.
            // An empty filter list keeps every deficiency.
            foreach (IDeficiencyFilter filter in _filters)
            {
                deficienciesToDisplay = filter.FilterDeficiencies(deficienciesToDisplay);
            }

            // ToDictionary forces the deferred conversion and filters to run here. It throws if
            // two remaining deficiencies share an ID.
            return deficienciesToDisplay.ToDictionary(deficiency => deficiency.ID);
        }

        public bool ContainsDeficiency(long deficiencyID)
        {
            return _deficiencies.ContainsKey(deficiencyID);
        }

        public IDeficiencyPopDeficiency GetDeficiency(long deficiencyID)
        {
            // An unknown ID returns null rather than throwing.
            _deficiencies.TryGetValue(deficiencyID, out IDeficiencyPopDeficiency deficiency);
            return deficiency;
        }

        public void RemoveDeficiency(long deficiencyID)
        {
            _deficiencies.Remove(deficiencyID);
        }

        /// <summary>
        /// Gathers related records in three batch calls keyed by distinct IDs, rather than one
        /// lookup per deficiency, then stores three assigning-authority strings per deficiency ID.
        /// For example, five deficiencies on two charts cause a single chart request for two IDs. A
        /// KeyNotFoundException is thrown if a deficiency's chart, or a chart's medical record or
        /// MPI, is absent from the returned results. A repeated deficiency ID throws on Add.
        /// </summary>
        private IEnumerable<DeficiencyPopDeficiency> convertToIDeficiencyPopDeficiencies(IEnumerable<IDeficiency> deficiencies)
        {
            IDictionary<long, string> mpiAAbyDefID = new Dictionary<long, string>();
            IDictionary<long, string> mrAAbyDefID = new Dictionary<long, string>();
            IDictionary<long, string> chartAAbyDefID = new Dictionary<long, string>();

            // With no deficiencies, the lookups are skipped and the final Select yields an empty
            // sequence.
            if (deficiencies.HasItems())
            {
                // Get charts.
                IEnumerable<IChart> charts = _medicalRecordsProvider.GetCharts(deficiencies.Select(deficiency => deficiency.ChartID).Distinct());

                IDictionary<long, IChart> chartsByIDs = charts.ToDictionary(chart => chart.ID);

                // Get medical records.
                IDictionary<long, IMedicalRecord> medicalRecordsByIDs =
                    _medicalRecordsProvider.GetMedicalRecords(
                        charts.Select(chart => chart.MedicalRecordID).Distinct()).ToDictionary(medicalRecord => medicalRecord.ID);

                // Get MPIs.
                IDictionary<long, IMasterPatientIndex> mpisByIDs =
                    _medicalRecordsProvider.GetMasterPatientIndexes(
                        charts.Select(chart => chart.MPIID).Distinct()).ToDictionary(mpi => mpi.ID);

                foreach (IDeficiency deficiency in deficiencies)
                {
                    IChart chart = chartsByIDs[deficiency.ChartID];
                    IMasterPatientIndex mpi = mpisByIDs[chart.MPIID];
                    IMedicalRecord medicalRecord = medicalRecordsByIDs[chart.MedicalRecordID];

                    mpiAAbyDefID.Add(deficiency.ID, mpi.MasterPatientIndexAssigningAuthority);
                    mrAAbyDefID.Add(deficiency.ID, medicalRecord.AssigningAuthorityCode);
                    chartAAbyDefID.Add(deficiency.ID, chart.ChartAssigningAuthority);
                }
            }

            // The projection is deferred; it reads the dictionaries filled above only when the
            // caller enumerates it.
            return deficiencies.Select(deficiency =>
                new DeficiencyPopDeficiency(
                    deficiency,
                    mpiAAbyDefID[deficiency.ID],
                    mrAAbyDefID[deficiency.ID],
                    chartAAbyDefID[deficiency.ID]));
        }

    }
}
