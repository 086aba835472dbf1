/*
 * Presents a Chart's physician assignments through IChartPhysicians, reading every value from the
 * wrapped chart on each access rather than holding its own copies, so later changes to the chart
 * show through.
 */
using System;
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
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class ChartPhysicians : IChartPhysicians
    {
        private readonly Chart _chart;

        /// <summary>
        /// The chart is null-checked before it is stored because every property dereferences it.
        /// </summary>
        public ChartPhysicians(Chart chart)
        {
            Guard.VerifyArgumentNotNull(chart, nameof(chart));

            _chart = chart;
        }

        public long ChartID => _chart.ID;

        public long AdmittingPhysicianID => _chart.AdmittingPhysicianID;

        public long AttendingPhysicianID => _chart.AttendingPhysicianID;

        public long PrimaryCarePhysicianID => _chart.PrimaryCarePhysicianID;

        public long ReferringPhysicianID => _chart.ReferringPhysicianID;

        /// <summary>
        /// Passes on whatever array the chart returns; ChartPhysiciansSerializer joins it into one
        /// comma-separated string.
        /// </summary>
        public long[] ConsultingPhysicianIDs => _chart.ConsultingPhysicianIDs;
    }
}
