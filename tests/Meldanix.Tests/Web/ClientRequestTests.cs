/*
 * Each test builds one request for the OnBase\Client provider, optionally carrying a session id in
 * an authentication token, serializes it as a one-item request list, runs it through the service
 * in this process, and reads back the first response. ErrorOf turns the URL-encoded error into
 * plain text. Most checks come in pairs: leaving out a parameter must name that parameter as
 * missing, while sending the full set must get past the contract checks and fail only for want of
 * a session. Unknown session ids must be reported as not found.
 */
using System;
using Meldanix.Tests.Data;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// The requests that the web client's controls send after login (provider OnBase\Client),
    /// as its accessor builds them with a session id, sent to the application server's service
    /// in this process against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ClientRequestTests
    {
        /// <summary>
        /// The collection attribute gives every class in the collection one shared CreatedDatabase;
        /// the assert stops each test at once if the database was not created.
        /// </summary>
        public ClientRequestTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        internal static Response Execute(string sessionId, string name, params (string Name, object Value)[] parameters)
        {
            var request = new Request { ServiceProvider = "OnBase\\Client", Name = name };
            // A null session id sends no token at all, which is how a request without a session is
            // made; a fresh GUID sends a token naming a session that does not exist.
            if (sessionId != null)
            {
                var token = new AuthenticationToken();
                token.AddParameter("sessionId", sessionId);
                request.AuthenticationToken = token;
            }
            foreach (var parameter in parameters)
            {
                request.AddParameter(parameter.Name, parameter.Value);
            }
            return Execute(request);
        }

        /// <summary>
        /// Serializes with the client context and reads the reply with the empty context; one
        /// request was sent, so the first response is its answer.
        /// </summary>
        internal static Response Execute(Request request)
        {
            var requests = new RequestList();
            requests.Add(request);
            string xml = Meldanix.Services.Web.Service.Execute(
                Meldanix.Public.Utility.ServiceObjectToXml(requests, SerializationContext.ClientDefault), SerializationContext.ClientDefault);
            var responses = new ResponseList();
            responses.ReadXml(xml, SerializationContext.Empty);
            return (Response)responses[0];
        }

        /// <summary>
        /// Fails the test when the response has no error, so callers can rely on getting text back.
        /// </summary>
        internal static string ErrorOf(Response response)
        {
            Assert.NotNull(response.Error);
            // The message arrives URL-encoded with '+' for spaces, and UnescapeDataString leaves
            // '+' alone, so the replace comes first: "Session+not+found" becomes "Session not
            // found".
            return Uri.UnescapeDataString(response.Error.Message.Replace('+', ' '));
        }

        /// <summary>
        /// A request that the provider holds: refused for want of a session, not as unknown.
        /// </summary>
        private static void AssertHeldButNeedsASession(string name, params (string Name, object Value)[] parameters)
        {
            // With no session id, none of the three contract messages may appear, so the request
            // was found, its parameters were complete, and each one was declared.
            string error = ErrorOf(Execute(null, name, parameters));
            Assert.DoesNotContain("is not recognized", error);
            Assert.DoesNotContain("is missing", error);
            Assert.DoesNotContain("not specified in the contract", error);
        }

        [Fact]
        public void TheDocumentTypeListsNeedTheSelectorsModeAndASession()
        {
            // An unknown name gives the message that AssertHeldButNeedsASession rules out, which
            // shows that check can tell the two cases apart.
            Assert.Contains("is not recognized", ErrorOf(Execute(null, "Retrieve\\NoSuchRequest")));
            Assert.Contains("'mode' is missing", ErrorOf(Execute(null, "Retrieve\\GetDocumentTypes", ("documentTypeGroupId", -1L))));
            AssertHeldButNeedsASession("Retrieve\\GetDocumentTypes",
                ("documentTypeGroupId", -1L), ("mode", (long)Meldanix.Core.ServiceHandlers.Enumerations.DocumentTypeListMode.Search));
            // A well-formed but unknown session id is refused as not found, and no partial result
            // parameter comes back.
            Response groups = Execute(Guid.NewGuid().ToString(), "Retrieve\\GetDocumentTypeGroups");
            Assert.Contains("Session not found", ErrorOf(groups));
            Assert.False(groups.Parameters.Values.ContainsKey("documentTypeGroups"));
            Assert.Contains("'documentTypes' is missing", ErrorOf(Execute(null, "Retrieve\\RetrievalKeywords")));
        }

        [Fact]
        public void TheThumbnailRequestsNeedTheDocumentIdsAndASession()
        {
            Assert.Contains("'documentIDs' is missing", ErrorOf(Execute(null, "DocumentSelect\\GetDocumentsInfo")));
            // The ids travel as one comma-separated string.
            AssertHeldButNeedsASession("DocumentSelect\\GetDocumentsInfo", ("documentIDs", "1,2"));
            AssertHeldButNeedsASession("DocumentSelect\\LogThumbnailPrint", ("documentIDs", "1"));
        }

        [Fact]
        public void TheKeywordPanelsGroupOptionsTakeTheWorkflowContextAndNeedASession()
        {
            // One document type with ID 1 is enough to satisfy the declared docTypes list.
            var docTypes = new ElementList("DocumentType");
            var docType = new Element();
            docType["ID"] = 1L;
            docTypes.Add(docType);
            Assert.Contains("'docTypes' is missing", ErrorOf(Execute(null, "KeywordPanel\\GetAutoExpandMIKGOption")));
            AssertHeldButNeedsASession("KeywordPanel\\GetAutoExpandMIKGOption", ("docTypes", docTypes), ("documentId", 5L));
            AssertHeldButNeedsASession("KeywordPanel\\GetCheckAllRequiredKeywordsInMIKGOption", ("docTypeId", 1L), ("wfUserInterfaceKey", Guid.NewGuid().ToString()));
            Assert.Contains("'context' is missing", ErrorOf(Execute(null, "KeywordPanel\\GetExistingKeywordValues", ("contextId", 5L))));
            AssertHeldButNeedsASession("KeywordPanel\\GetExistingKeywordValues",
                ("contextId", 5L), ("context", "Document"), ("blockMasked", "ForceMask"), ("useXmlStyleLight", false));
            AssertHeldButNeedsASession("KeywordPanel\\GetIndexingKeywords", ("documentTypeId", 1L), ("getHiddenKeywords", true), ("secondary", false));
            AssertHeldButNeedsASession("ViewKeywordsDlg\\InitializeKeywordPanel", ("docID", 5L));
            Assert.Contains("'keywordXml' is missing", ErrorOf(Execute(null, "ViewKeywordsDlg\\SaveKeywords", ("documentId", 5L))));
            AssertHeldButNeedsASession("ViewKeywordsDlg\\SaveKeywords", ("documentId", 5L), ("documentDate", ""), ("keywordXml", "<ElementCollection />"), ("uuid", ""));
        }

        [Fact]
        public void TheDocumentLockRequestsNeedTheDocumentIdAndASession()
        {
            Assert.Contains("'documentID' is missing", ErrorOf(Execute(null, "DocumentLockManager\\Lock")));
            AssertHeldButNeedsASession("DocumentLockManager\\Lock", ("documentID", 5L));
            // Unlock is checked with an unknown session rather than with none, so it must reach
            // the session lookup.
            Assert.Contains("Session not found", ErrorOf(Execute(Guid.NewGuid().ToString(), "DocumentLockManager\\Unlock", ("documentID", 5L))));
        }

        [Fact]
        public void TheUploadFormAndNoteLookupsNeedASession()
        {
            Assert.Contains("'docTypeName' is missing", ErrorOf(Execute(null, "DocumentData\\GetDocTypeIdByName")));
            AssertHeldButNeedsASession("DocumentData\\GetDocTypeIdByName", ("docTypeName", "Any"));
            // These requests are sent with no parameters, so the only check they can fail is the
            // one for a missing session.
            AssertHeldButNeedsASession("DocumentImport\\GetFileTypes");
            AssertHeldButNeedsASession("DocumentImport\\IsEDMPresent");
            AssertHeldButNeedsASession("ContextMenuActions\\GetNoteTypes");
        }
    }
}
