using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    internal class NoAccessContext : MedicalRecordsContext
    {
        public NoAccessContext(Session session)
            : base(session)
        { }

        protected override Chart applyAccessRights(Chart chart)
        {
            chart.AccessRights = false;
            return chart;
        }

        public static ChartList DenyAccess(ChartList charts)
        {
            for (int i = 0; i < charts.Count; i++)
            {
                charts[i].AccessRights = false;
            }

            return charts;
        }

        public static Chart DenyAccess(Chart chart)
        {
            chart.AccessRights = false;
            return chart;
        }
    }
}
