/*
 * Runs ArchiveLink requests through the in-process service client and the method definitions, and
 * checks three outcomes. A call that is missing a required parameter comes back as an error in the
 * response list. A call with an undefined parameter throws an ArchiveLinkException with
 * BadRequest. A create whose file path lies outside the temporary folder is also refused with
 * BadRequest.
 */
using System;
using System.IO;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// SAP's ArchiveLink calls as the ArchiveLink site's Service page hands them on: an
    /// ArchiveLinkRequest named by the call ("serverInfo", "get", "create", ...) under the service
    /// provider ARCHIVELINK, checked against the call's method definition and dispatched in process
    /// by the application server's LocalServiceClient.
    /// </summary>
    public class ArchiveLinkTests
    {
        [Fact]
        public void TheArchiveLinkProviderDispatchesSapCallsToTheArchiveLinkWorker()
        {
            // Both language codes are set on the request list. The single serverInfo request
            // carries only contRep and leaves out pVersion.
            var requests = new RequestList { LanguageCode = "1033", LanguageCodeUI = "1033" };
            var serverInfo = new ArchiveLinkRequest { Name = "serverInfo", ServiceProvider = "ARCHIVELINK" };
            serverInfo.AddParameter("contRep", "A1");
            requests.Add(serverInfo);

            // The missing parameter is reported in the response's Error rather than thrown, so
            // Execute still returns one response for the one request.
            var responses = (ResponseList)new Meldanix.Services.LocalServiceClient().Execute(requests);

            Assert.Equal(1, responses.Count);
            Assert.Contains("Required input parameter 'pVersion' is missing for: serverInfo", responses[0].Error.Message);
        }

        [Fact]
        public void ACallWithAParameterItsMethodDoesNotDefineIsABadRequest()
        {
            // What the Service page checks before it dispatches.
            var info = new ArchiveLinkRequest { Name = "info", ServiceProvider = "ARCHIVELINK" };
            info.AddParameter("contRep", "A1");
            info.AddParameter("docId", "4711");
            info.AddParameter("pVersion", "0047");
            // With contRep, docId and pVersion, the info call passes validation without throwing.
            // Adding libraryName then makes it fail, and the message names the extra parameter in
            // parentheses.
            ArchiveLinkMethodDefinition.GetMethod("info").ValidateAgainstDefinedParameters(info);

            info.AddParameter("libraryName", "x");
            var error = Assert.Throws<ArchiveLinkException>(
                () => ArchiveLinkMethodDefinition.GetMethod("info").ValidateAgainstDefinedParameters(info));
            Assert.Equal(ArchiveLinkStatus.BadRequest, error.Status);
            Assert.Contains("(libraryName)", error.Message);
        }

        [Fact]
        public void ACreateTakesItsCachedUploadOnlyFromTheTemporaryFolder()
        {
            Func<string, ArchiveLinkRequest> create = path =>
            {
                var request = new ArchiveLinkRequest { Name = "create", ServiceProvider = "ARCHIVELINK" };
                request.AddParameter("contRep", "A1");
                request.AddParameter("docId", "4711");
                request.AddParameter("pVersion", "0047");
                request.AddParameter("docProt", "rcud");
                request.AddParameter("FilePath", path);
                return request;
            };

            // The create request points at a file under the test's base directory, and it is
            // refused with BadRequest.
            var error = Assert.Throws<ArchiveLinkException>(
                () => ALMCreate.Execute(create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "invoice.tif")), new Response()));
            Assert.Equal(ArchiveLinkStatus.BadRequest, error.Status);

            // A path in the temporary folder may still fail later, for example because no such
            // file exists. The test therefore accepts any outcome except an ArchiveLinkException
            // with BadRequest.
            var uploaded = Record.Exception(() => ALMCreate.Execute(create(Path.Combine(Path.GetTempPath(), "invoice.tif")), new Response()));
            Assert.False(uploaded is ArchiveLinkException && ((ArchiveLinkException)uploaded).Status == ArchiveLinkStatus.BadRequest);
        }
    }
}
