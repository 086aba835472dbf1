using System;

namespace Meldanix.Common.Core.ReportServices {
    public class ReportXml {
        public ReportXml(object arg1) { }
        public ReportXml(object arg1, object arg2) { }
        public string FullXml { get; set; }
        public object DevExpressVersion { get; set; }
        public object DataProvider { get; set; }
        public long ReportID { get; set; }
        public object ReportLayout { get; set; }
    }
}
