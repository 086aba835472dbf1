/*
 * Gathers, once at construction, the per-chart data a chart serializer needs for release of
 * information: which of the given charts have deficiencies and which confidentiality codes each
 * chart carries. The constructor fills both lookups from the data layer, and afterwards
 * ChartIDsWithDeficiencies and GetConfidentialityCodes only read them. Their results reflect the
 * charts and licensing as they stood when the state was built.
 */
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
using System; 
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Types;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.ROI.Serialization
{
    /// <summary>
    /// Handles find any charts with deficiencies in ChartsDeficiency table
    /// </summary>
    public class ROIChartSerializerState : ChartSerializerState, IROIConfidentialityCodeContainer
    {
        private Session _session = null;
        private ROIConfidentialityCodesByID _confCodesByChartID = new ROIConfidentialityCodesByID();

        public ROIChartSerializerState(Session session, IEnumerable<Chart> chartList) : base(session, new ChartList(chartList))
        {
            Guard.VerifyArgumentNotNull(chartList, "chartList");
            // _session must be assigned before getChartIDsWithDeficiencies runs, because that
            // method reads _session.DataSourceName. Moving this line later would dereference null.
            _session = session;
            ChartIDsWithDeficiencies = getChartIDsWithDeficiencies(chartList);
            _confCodesByChartID = ROIConfidentialityCode.GetConfidentialityCodesByChartIDs(_session, chartList.Select(c => c.ID));
        }

        public IList<long> ChartIDsWithDeficiencies { get; private set; }

        private IList<long> getChartIDsWithDeficiencies(IEnumerable<Chart> chartList)
        {
            var chartIDsWithDef = new List<long>();
            // When the data source is not licensed for deficiencies, no query is made and an empty
            // list is returned. So ChartIDsWithDeficiencies is empty rather than null.
            if (ReleaseOfInformationUtility.IsLicensedForDeficiencies(_session.DataSourceName))
            {
                var deficiencyProvider = new ROIChartsDeficiencyDataAccess(_session.DataSourceName);
                var filteredChartIDs = chartList.Convert(a => a.ID);
                chartIDsWithDef.AddRange(deficiencyProvider.GetChartIDsWithDeficieniesForROI(filteredChartIDs));
            }
            return chartIDsWithDef;
        }

        #region IROIConfidentialityCodeContainer Members

        public ValueList GetConfidentialityCodes(long chartID)
        {
            var valueList = new ValueList();
            // A chart with no entry in the lookup yields an empty ValueList rather than null. Each
            // code ID found is wrapped in its own Value.
            if (_confCodesByChartID.ContainsKey(chartID))
            {
                foreach (var codeId in _confCodesByChartID[chartID])
                {
                    valueList.Add(new Value(codeId));
                }
            }
            return valueList;
        }

        #endregion
    }
}
