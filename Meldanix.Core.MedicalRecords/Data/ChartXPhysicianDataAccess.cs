/*
 * Looks up the physician links of one chart: a static query over chartxphysician filtered on
 * CHTNUM is built once, and GetPhysiciansByChartID binds the chart ID to its single value slot and
 * runs it on a new data operation.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    public sealed class ChartXPhysicianDataAccess : DataAccessBase
    {
        public ChartXPhysicianDataAccess(string dataSourceName) : base(dataSourceName) { }

        public IEnumerable<ChartXPhysician> GetPhysiciansByChartID(long chartID)
        {
            return _getPhysiciansByChartID.ExecuteListAs<DataObjectList<ChartXPhysician>>(this.NewDataOperation(), chartID);
        }
        #region Statics
        /// <summary>
        /// Shared by every instance; its one Value placeholder is filled by the argument passed to
        /// ExecuteListAs.
        /// </summary>
        private static readonly IQuery _getPhysiciansByChartID = Select.From<chartxphysician>().Where.Column(chartxphysician.Columns.CHTNUM).Equals.Value.EndQuery;
        #endregion
    }
}
