using System;
using Meldanix.Public;
using Meldanix.Tests.Data;
using Meldanix.Types;
using Meldanix.Unity;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// The Unity API's connect as its own client classes send it (Application.Connect, the SOAP
    /// service client) to the application server's site, served in this process, and the created
    /// database's user account.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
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
    
        /// <summary>
        /// The Unity provider's Session\Connect as the client sends it (user name, password, data
        /// source), through Service.asmx's Execute; gives the response.
        /// </summary>
        private static IResponse Connect(string password)
        {
            var request = new Request { ServiceProvider = "Unity", Name = "Session\\Connect" };
            request.AddParameter("Username", CreatedDatabase.UserName);
            request.AddParameter("Datasource", CreatedDatabase.DataSourceName);
            request.AddParameter("Password", password);
            var requests = new RequestList();
            requests.Add(request);

            string response = Meldanix.Services.Web.Service.Execute(
                Meldanix.Public.Utility.ServiceObjectToXml(requests, SerializationContext.ClientDefault), SerializationContext.ClientDefault);

            var responses = new ResponseList();
            responses.ReadXml(response, SerializationContext.Empty);
            return responses[0];
        }

        [Fact]
        public void TheUnitySessionConnectRefusesAWrongPasswordAsAnInvalidLogin()
        {
            IResponse response = Connect("wrong");

            Assert.Equal("AUTHENTICATION_INVALID_LOGIN", response.Error.ErrorCode);
        }

        [Fact]
        public void TheUnitySessionConnectPassesTheRightPasswordToTheLicenceCheck()
        {
            IResponse response = Connect(CreatedDatabase.UserPassword);

            // The database holds no licence: the licence manager refuses the session.
            Assert.Equal("INVALID_LICENSING", response.Error.ErrorCode);
        }
    }
}
