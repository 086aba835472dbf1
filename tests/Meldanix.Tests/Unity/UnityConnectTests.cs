using System;
using Meldanix.Types;
using Meldanix.Unity;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// The Unity API's connect as its own client classes send it (Application.Connect, the SOAP
    /// service client) to the application server's site, served in this process.
    /// </summary>
    public class UnityConnectTests
    {
        [Fact]
        public void TheUtilityProviderAnswersTheSerializationContextAsItsCallersReadIt()
        {
            var requests = new RequestList();
            requests.Add(new Request { ServiceProvider = "Utility", Name = "GetSerializationContext" });

            string response = Meldanix.Services.Web.Service.Execute(
                Meldanix.Public.Utility.ServiceObjectToXml(requests, SerializationContext.ClientDefault), SerializationContext.ClientDefault);

            var responses = new ResponseList();
            responses.ReadXml(response, SerializationContext.Empty);
            Assert.Null(responses[0].Error);
            var configuration = Meldanix.Services.Configuration.Config;
            Assert.Equal((long)configuration.MinValidationVersion, Convert.ToInt64(responses[0].Parameters.Values["minVersion"]));
            Assert.Equal((long)configuration.SerializationContext.Flags, Convert.ToInt64(responses[0].Parameters.Values["context"]));
        }

        [Fact]
        public void AConnectGoesFirstToTheAuthenticationServiceAndReachesTheUnitySessionConnect()
        {
            InProcessSite.Register();
            InProcessSite.Requested.Clear();
            var properties = Application.CreateOnBaseAuthenticationProperties(InProcessSite.Url, "MANAGER", "password", "NoSuchDataSource");

            UnityAPIException error = Assert.Throws<UnityAPIException>(() => Application.Connect(properties));

            // The connect is refused inside the Unity provider's Session\Connect: this process
            // knows no such data source. Its first try, the authentication service, answers it.
            Assert.Contains("SessionManagement.connect", error.InnerException.StackTrace);
            Assert.Contains("NoSuchDataSource", error.Message);
            Assert.NotEmpty(InProcessSite.Requested);
            Assert.All(InProcessSite.Requested, name => Assert.Equal("AuthService.asmx", name));
        }
    }
}
