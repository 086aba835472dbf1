using Meldanix.Core.MedicalRecords.ROI.Data;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Checks once, at construction, whether the datasource has any patients or charts.
    /// </summary>
    public class ROISystemInfo
    {
        public bool HasPatients { get; private set; }
        public bool HasCharts { get; private set; }

        public ROISystemInfo(string datasourceName)
        {
            HasPatients = MedicalRecord.HasMedicalRecords(datasourceName);
            HasCharts = ROIChart.HasCharts(datasourceName);
        }
    }
}
