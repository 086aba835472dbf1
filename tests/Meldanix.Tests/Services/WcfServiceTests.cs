using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using Meldanix.Services.Web;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The application server's WCF service as the site's svc/Service.svc hosts it (its factory, web
    /// HTTP binding): Ping answers, and Execute dispatches a request list as Service.asmx does.
    /// </summary>
    public class WcfServiceTests
    {
        [Fact]
        public void PingAnswersAndExecuteReachesTheServiceClass()
        {
            var address = new Uri("http://127.0.0.1:18460/svc/Service.svc");
            var host = (ServiceHost)new WcfServiceHostFactory().CreateServiceHost(typeof(WcfService).FullName, new[] { address });
            host.AddServiceEndpoint(typeof(IAppServerService), new WebHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact }, "")
                .Behaviors.Add(new WebHttpBehavior());
            host.Open();
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/xml";
                    Assert.Contains(">INITIALIZED<", client.UploadString(address + "/Ping", "<a/>"));

                    client.Headers[HttpRequestHeader.ContentType] = "application/xml";
                    string request = "<requestList lcid=\"1033\" lcidui=\"1033\"><request><action>Diagnostics\\Tracer</action>" +
                        "<serviceProvider>CANVAS</serviceProvider><parameters /></request></requestList>";
                    string response = client.UploadString(address + "/Execute",
                        "<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">" + WebUtility.HtmlEncode(request) + "</string>");
                    Assert.Contains("Required input parameter 'delay' is missing for: Tracer", WebUtility.UrlDecode(WebUtility.HtmlDecode(response)));
                }
            }
            finally
            {
                host.Close();
            }
        }
    }
}
