/*
 * Records at construction whether a datasource holds any patient medical records and any ROI
 * charts, so later reads of the two flags make no further queries.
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
using Meldanix.Core.MedicalRecords.ROI.Data;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Checks once, at construction, whether the datasource has any patients or charts.
    /// </summary>
    public class ROISystemInfo
    {
        /// <summary>
        /// Private setters keep both flags fixed after construction, so a new instance is needed to
        /// see later changes to the datasource.
        /// </summary>
        public bool HasPatients { get; private set; }
        public bool HasCharts { get; private set; }

        public ROISystemInfo(string datasourceName)
        {
            HasPatients = MedicalRecord.HasMedicalRecords(datasourceName);
            HasCharts = ROIChart.HasCharts(datasourceName);
        }
    }
}
