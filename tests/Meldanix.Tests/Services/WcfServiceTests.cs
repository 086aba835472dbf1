using System.Net;
using Meldanix.Services.Web;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The application server's WCF service (svc/Service.svc): Ping answers, and Execute dispatches
    /// a request list as Service.asmx does, with the client's default serialization context.
    /// </summary>
    public class WcfServiceTests
    {
        [Fact]
        public void PingAnswersAndExecuteReachesTheServiceClass()
        {
            IAppServerService service = new WcfService();
            Assert.StartsWith("INITIALIZ", service.Ping());

            string response = service.Execute("<requestList lcid=\"1033\" lcidui=\"1033\"><request><action>Diagnostics\\Tracer</action>" +
                "<serviceProvider>CANVAS</serviceProvider><parameters /></request></requestList>");
            Assert.Contains("Required input parameter 'delay' is missing for: Tracer", WebUtility.UrlDecode(response));
        }
    }
}
