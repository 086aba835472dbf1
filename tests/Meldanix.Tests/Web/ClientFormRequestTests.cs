/*
 * Builds requests with a chosen provider and an optional authentication token, sends them through
 * ClientRequestTests.Execute against the created database, and checks the error text.
 * AssertReachesItsClassAndNeedsASession sends a request twice: once with no token, and once with a
 * token whose sessionId is a random Guid. The first must pass the name and contract checks, and
 * the second must be refused as session not found. The CreateNewSession test sends tokens carrying
 * a domain, the data source and an ASP session value, first without a user name and then with an
 * unknown one, and expects the same refusal for both.
 */
using System;
using System.Collections.Specialized;
using Meldanix.Tests.Data;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// The web client's form processing requests and its SharePoint login's session request, as
    /// FormProc, KeywordTypePanel and LoginHandler build them, sent to the application server's
    /// service in this process against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ClientFormRequestTests
    {
        public ClientFormRequestTests(CreatedDatabase database)
        {
            // The shared fixture must report the database as created before any request is sent.
            Assert.True(database.Created);
        }

        /// <summary>
        /// A null token leaves the request's token as the Request constructor set it.
        /// </summary>
        private static string ErrorOf(string provider, string name, AuthenticationToken token, params (string Name, object Value)[] parameters)
        {
            var request = new Request { ServiceProvider = provider, Name = name };
            if (token != null)
            {
                request.AuthenticationToken = token;
            }
            foreach (var parameter in parameters)
            {
                request.AddParameter(parameter.Name, parameter.Value);
            }
            return ClientRequestTests.ErrorOf(ClientRequestTests.Execute(request));
        }

        /// <summary>
        /// Each name and value pair becomes a token parameter, in the order given.
        /// </summary>
        private static AuthenticationToken Token(params (string Name, string Value)[] parameters)
        {
            var token = new AuthenticationToken();
            foreach (var parameter in parameters)
            {
                token.AddParameter(parameter.Name, parameter.Value);
            }
            return token;
        }

        /// <summary>
        /// The request as its caller builds it reaches its class: refused only for want of a
        /// session, and with a session the server does not hold, as not found.
        /// </summary>
        private static void AssertReachesItsClassAndNeedsASession(string provider, string name, params (string Name, object Value)[] parameters)
        {
            string error = ErrorOf(provider, name, null, parameters);
            Assert.DoesNotContain("is missing", error);
            Assert.DoesNotContain("not recognized", error);
            // A bare "not found" also fails here, so without a token even the session-not-found
            // message must not appear.
            Assert.DoesNotContain("not found", error);
            Assert.DoesNotContain("not specified in the contract", error);
            // Sends the same parameters with a token whose random session id the server cannot
            // hold.
            Assert.Contains("Session not found", ErrorOf(provider, name, Token(("sessionId", Guid.NewGuid().ToString())), parameters));
        }

        [Fact]
        public void TheFormProcsRequestsNeedTheirFieldsAndASessionAndReachTheirClasses()
        {
            // Three posted form fields, turned into an element list for the Form parameter.
            var form = new NameValueCollection { { "OBDocumentType", "5" }, { "OBKey__19_1", "7" }, { "OBBtn_Save", "Save" } };
            // Without Form, the request must name Form as missing.
            Assert.Contains("'Form' is missing", ErrorOf("OnBase\\Client", "Form\\CreateNewFormLoginFormProc", null, ("DocumentTypeId", 5L)));
            AssertReachesItsClassAndNeedsASession("OnBase\\Client", "Form\\CreateNewFormLoginFormProc",
                ("Form", Meldanix.Public.Utility.ToElementList(form)), ("DocumentTypeId", 5L), ("InstitutionId", 0L), ("ReturnReadOnlyCopy", true));
            // A request to another provider, with one parameter, goes through the same two checks.
            AssertReachesItsClassAndNeedsASession("Canvas", "Core\\Foldering\\LockFolder", ("FolderID", 3L));
        }

        [Fact]
        public void CreateNewSessionIsRefusedForATokenWithoutAUserAndForAUserTheCoreDoesNotSignIn()
        {
            // Both tokens must draw this exact refusal: the first carries no username, and the
            // second names the user nobody.
            const string refused = "Session not found for request 'ServerControls\\CreateNewSession'";
            Assert.Contains(refused, ErrorOf("ServerControls", "CreateNewSession", Token(("domain", "CORP"),
                ("datasource", CreatedDatabase.DataSourceName), ("aspsession", "a1"))));
            Assert.Contains(refused, ErrorOf("ServerControls", "CreateNewSession", Token(("domain", "CORP"), ("username", "nobody"),
                ("datasource", CreatedDatabase.DataSourceName), ("aspsession", "a1"))));
        }
    }
}
