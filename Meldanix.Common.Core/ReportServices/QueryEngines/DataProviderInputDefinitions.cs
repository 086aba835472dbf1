using System;

namespace Meldanix.Common.Core.ReportServices.QueryEngines {
    public class DataProviderInputDefinitions {
        public DataProviderInputDefinitions(object arg1, object arg2, object arg3) { }
        public bool HasItems() { throw new NotImplementedException(); }
        public void Add(object arg1) { throw new NotImplementedException(); }
        public object Any() { throw new NotImplementedException(); }
        public object Defaults { get; set; }
        public object FromUserParameters { get; set; }
        public string HelpText { get; set; }
    }
}
