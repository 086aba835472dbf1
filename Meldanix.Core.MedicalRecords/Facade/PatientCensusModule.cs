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
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Patient Census module of the MRM Facade
    /// </summary>
    internal class PatientCensusModule : MRMModuleBase
    {
        internal PatientCensusModule(Session session)
            : base(session, MedicalRecordsContextType.PatientCensus)
        { }

        #region Chart Management

        /// <summary>
        /// Gets the patient census charts
        /// </summary>
        /// <returns>Chart List</returns>
        internal ChartList GetPatientCensus()
        {
            // Filtering runs on the list in place after loading, so the returned list already has
            // confidential charts removed for this session.
            ChartList returnList = Chart.GetChartsForPatientCensus(Session);

            MRMConfidentialityHelper.FilterCharts(Session, returnList);

            return returnList;
        }

        #endregion Chart Management

        #region Column Management

        /// <summary>
        /// Gets the patient census display columns
        /// </summary>
        /// <returns>Column List</returns>
        internal Meldanix.Common.Canvas.DisplayColumnList GetPatientCensusColumns() =>
            DisplayColumns.GetPatientCensusColumns(Session.DataSourceName);

        #endregion Column Management
    }
}
