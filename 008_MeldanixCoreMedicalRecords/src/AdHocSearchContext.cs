using Meldanix.Data.Legacy;

using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    internal class AdHocSearchContext : MedicalRecordsContext
    {
        public AdHocSearchContext(Session session)
            : base(session)
        { }

        public override Chart GetChart(long chartID)
        {
            ChartDataAccess da = new ChartDataAccess(this.Session);
            Chart chart = da.GetChart(chartID, true);

            if (chart != null)
            {
                applyAccessRights(chart);
            }

            return chart;
        }

        protected override Chart applyAccessRights(Chart chart)
        {
            if (ApplyAccessRights(Session, chart))
            {
                this.grantAccess(chart);
            }

            return chart;
        }
    }
}
