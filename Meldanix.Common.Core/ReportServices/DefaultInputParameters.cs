using System;

namespace Meldanix.Common.Core.ReportServices {
    public class DefaultInputParameters {
        public DefaultInputParameters(object arg1, object arg2) { }
        public object FromUserParameters { get; set; }
        public object RemoveAll(Delegate arg1) { throw new NotImplementedException(); }
        public void Add(object arg1) { throw new NotImplementedException(); }
    }
}
