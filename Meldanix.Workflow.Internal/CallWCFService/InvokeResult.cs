using System.ServiceModel;
using System.Xml;

namespace Meldanix.Workflow.Internal.CallWCFService
{
    /// <summary>
    /// The outcome of one WCF method call made by <see cref="IWCFServiceInvoker"/>.
    /// </summary>
    internal class InvokeResult
    {
        public bool Success { get; set; }

        /// <summary>The method configuration XML with the returned values filled in.</summary>
        public XmlDocument XmlMethod { get; set; }

        public FaultException FaultException { get; set; }

        public string FaultExceptionDetailTypeName { get; set; }
    }
}
