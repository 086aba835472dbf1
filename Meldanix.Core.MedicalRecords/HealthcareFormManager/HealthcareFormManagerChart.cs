/*
 * Loads one chart row by its chart number and exposes a few of its columns as typed properties.
 * GetChart creates a data-access object for the named data source, which runs a static select on
 * the chart table filtered by CHTNUM and returns the matching row wrapped as a
 * HealthcareFormManagerChart. Every property reads, and most also write, straight through the
 * wrapped dataObject supplied by the base class.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    internal class HealthcareFormManagerChart : CoreDataObjectContainerDataSourceBased<chart>
    {
        public HealthcareFormManagerChart() { }

        #region Properties
        /// <summary>
        /// Maps to the chtnum column, the same column the lookup query filters on.
        /// </summary>
        internal long ID
        {
            get { return dataObject.chtnum; }
            set { dataObject.chtnum = value; }
        }

        /// <summary>
        /// Has no setter, so the admit date can only be read from the loaded row.
        /// </summary>
        internal DateTime AdmitDate
        {
            get { return dataObject.admitdate; }
        }

        internal string MasterPatientIndexNumber
        {
            get { return dataObject.mpinumber; }
            set { dataObject.mpinumber = value; }
        }

        internal long MasterPatientIndex
        {
            get { return dataObject.mpinum; }
            set { dataObject.mpinum = value; }
        }

        internal string ChartIDNumber
        {
            get { return dataObject.chtidnumber; }
            set { dataObject.chtidnumber = value; }
        }
        #endregion

        /// <summary>
        /// Builds a new data-access object on each call, so no connection state is kept between
        /// lookups.
        /// </summary>
        public static HealthcareFormManagerChart GetChart(string dataSourceName, long chartID)
        {
            FormPacketManagerChartDataAccess dataAccess = new FormPacketManagerChartDataAccess(dataSourceName);
            return dataAccess.GetChart(chartID);
        }
    }

    internal class FormPacketManagerChartDataAccess : DataAccessBase
    {
        internal FormPacketManagerChartDataAccess(string datasourceName)
            : base(datasourceName)
        { }

        internal HealthcareFormManagerChart GetChart(long chartID)
        {
            return _getChartFromChartIDQuery.ExecuteAs<HealthcareFormManagerChart>(NewDataOperation(), chartID);
        }

        #region Queries

        /// <summary>
        /// Built once and shared by every instance; the Value placeholder is filled by the chartID
        /// argument that GetChart passes to ExecuteAs.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getChartFromChartIDQuery =
            Meldanix.Data.StaticQuery.Select
                .From<chart>()
                .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;
        #endregion
    }
}
