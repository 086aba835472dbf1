namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// The org chart and calendar a life cycle uses for one institution (0 for no institution);
    /// 0 for either means none is set.
    /// </summary>
    public class WFLifeCycleOrgChartAndCalendarData
    {
        public long InstitutionID { get; set; }

        public long OrgChartID { get; set; }

        public long CalendarID { get; set; }
    }
}
