/*
 * What a method invocation gave back: success, return value, parameter list, the method's XML, and
 * any service fault with its detail type name.
 */
using System;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class WVInvokeResult {
        public System.ServiceModel.FaultException FaultException { get; set; }
        public string FaultExceptionDetailTypeName { get; set; }
        public object MethodResult { get; set; }
        public object[] ParameterList { get; set; }
        public bool Success { get; set; }
        public System.Xml.XmlDocument XmlMethod { get; set; }
    }
}
