using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Threading.Tasks;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ServiceModel;
using System.CodeDom.Compiler;

namespace Meldanix.Types.ServiceReference
{
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Meldanix.Types.ServiceReference.ServiceSoap")]
    [GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    internal interface ServiceSoap
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ping", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ping", ReplyAction="*")]
        Task<string> PingAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Execute", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Execute(string strXML);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Execute", ReplyAction="*")]
        Task<string> ExecuteAsync(string strXML);
    }
}
