using System;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class WVInvokeResult {
        public object FaultException { get; set; }
        public string FaultExceptionDetailTypeName { get; set; }
        public object MethodResult { get; set; }
        public object ParameterList { get; set; }
        public object Success { get; set; }
        public object XmlMethod { get; set; }
    }
}
