using System;

namespace Meldanix.Common.Core.ReportServices.XmlLayout.Dashboard {
    public class DashboardXml {
        public DashboardXml(object arg1, object arg2) { }
        public object Layout { get; set; }
        public string FullXml { get; set; }
        public long DashboardID { get; set; }
        public object MeldanixData { get; set; }
        public object DevExpressVersion { get; set; }
    }
}
