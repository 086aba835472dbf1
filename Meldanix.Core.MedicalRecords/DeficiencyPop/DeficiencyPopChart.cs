/*
 * Adapts a Chart to IChart for deficiency-pop code, forwarding nearly every property to the
 * wrapped chart. The one exception, the master patient index assigning authority, needs a
 * MasterPatientIndex loaded by the chart's MPIID; that load is deferred until the property is
 * first read and then reused.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class DeficiencyPopChart : IChart
    {
        private readonly Chart _chart;
        private readonly Lazy<MasterPatientIndex> _mpi;

        public DeficiencyPopChart(Chart chart)
        {
            Guard.VerifyArgumentNotNull(chart, nameof(chart));

            _chart = chart;
            // The lambda captures _chart rather than its values, so the session and MPIID are read
            // when the lazy value is first needed, not at construction.
            _mpi = new Lazy<MasterPatientIndex>(
                () => MasterPatientIndex.FromID(_chart.Session, _chart.MPIID)
            );
        }

        public string ChartIDNumber => _chart.ChartIDNumber;

        public string ChartAssigningAuthority => _chart.ChartAssigningAuthority;

        public long ID => _chart.ID;

        public long MPIID => _chart.MPIID;

        public string MasterPatientIndexNumber => _chart.MasterPatientIndexNumber;

        public string MasterPatientIndexAssigningAuthority => _mpi.Value.MasterPatientIndexAssigningAuthority;

        /// <summary>
        /// Comes from the chart's MRNumber, not from MedicalRecordNumber below.
        /// </summary>
        public long MedicalRecordID => _chart.MRNumber;

        public DateTime PatientDOB => _chart.PatientDOB;

        public string PatientFirstName => _chart.PatientFirstName;

        public string PatientLastName => _chart.PatientLastName;

        public string PatientMiddleName => _chart.PatientMiddleName;

        public long FacilityNumber => _chart.FacilityNumber;

        public bool IsVIP => _chart.IsVIP;

        public string MedicalRecordNumber => _chart.MedicalRecordNumber;

        public DateTime AdmitDate => _chart.AdmitDate;

        public DateTime DischargeDate => _chart.DischargeDate;

        /// <summary>
        /// A chart with no Gender yields an empty string instead of null.
        /// </summary>
        public string Gender => _chart.Gender?.Name ?? string.Empty;
    }
}
