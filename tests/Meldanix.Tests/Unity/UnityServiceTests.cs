using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// The Unity API's requests as the application server's Service.asmx Execute takes them: the
    /// service classes of the "Unity" provider (140) are found by reflection.
    /// </summary>
    public class UnityServiceTests
    {
        [Fact]
        public void AUnityRequestReachesItsServiceClass()
        {
            string response = Meldanix.Services.Web.Service.Execute(
                "<requestList lcid=\"1033\" lcidui=\"1033\">" +
                "<request><action>Log\\GetHistory</action><serviceProvider>Unity</serviceProvider><parameters /></request>" +
                "</requestList>",
                SerializationContext.ClientDefault);

            string text = System.Net.WebUtility.UrlDecode(response);
            Assert.StartsWith("<responseList>", text);
            // Checked against the parameters its service class declares, before any session is
            // asked for.
            Assert.Contains("Required input parameter 'id' is missing for: GetHistory", text);
        }
    }
}
