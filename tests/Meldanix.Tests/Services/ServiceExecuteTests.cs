using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The application server's Service.asmx Execute: a request list in, its service classes found
    /// by reflection and checked, a response list out.
    /// </summary>
    public class ServiceExecuteTests
    {
        [Fact]
        public void ARequestReachesItsServiceClassAndAnUnknownOneIsAnsweredWithAnError()
        {
            string response = Meldanix.Services.Web.Service.Execute(
                "<requestList lcid=\"1033\" lcidui=\"1033\">" +
                "<request><action>Diagnostics\\Tracer</action><serviceProvider>CANVAS</serviceProvider><parameters /></request>" +
                "<request><action>Nothing\\Here</action><serviceProvider>CANVAS</serviceProvider><parameters /></request>" +
                "</requestList>",
                SerializationContext.ClientDefault);

            // The client's default context URL-encodes the messages.
            string text = System.Net.WebUtility.UrlDecode(response);
            Assert.StartsWith("<responseList>", text);
            Assert.Contains("Required input parameter 'delay' is missing for: Tracer", text);
            Assert.Contains("Service class 'CANVAS\\Nothing' for service path 'CANVAS\\Nothing\\Here' not found.", text);
        }
    }
}
