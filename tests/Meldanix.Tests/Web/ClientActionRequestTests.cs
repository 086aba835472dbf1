/*
 * Sends client page requests through ClientRequestTests.Execute and checks the error text each
 * response carries. For most requests, one call leaves out a required parameter and expects it to
 * be named as missing. AssertHeldButNeedsASession then sends the full parameter set twice. Without
 * a session, the error must not report an unknown request, a missing parameter or a contract
 * mismatch. With a random session id, the session must be reported as not found.
 */
using System;
using Meldanix.Tests.Data;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// The web client's requests of its create new document, revision, context menu and user
    /// options pages (provider OnBase\Client), sent as the client requests tests send theirs.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ClientActionRequestTests
    {
        /// <summary>
        /// xUnit passes in the collection's shared fixture; asserting Created stops each test here
        /// if the database setup failed.
        /// </summary>
        public ClientActionRequestTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        /// <summary>
        /// Pairs ClientRequestTests.Execute with its ErrorOf, so each check works on the error text
        /// of one request.
        /// </summary>
        private static string ErrorOf(string sessionId, string name, params (string Name, object Value)[] parameters)
        {
            return ClientRequestTests.ErrorOf(ClientRequestTests.Execute(sessionId, name, parameters));
        }

        /// <summary>
        /// Held by the provider with this contract: refused for want of a session, and with a
        /// session the server does not hold, as not found.
        /// </summary>
        private static void AssertHeldButNeedsASession(string name, params (string Name, object Value)[] parameters)
        {
            // With no session id, the three absent messages show that the request was recognized
            // and passed its contract checks, so whatever refused it came later.
            string error = ErrorOf(null, name, parameters);
            Assert.DoesNotContain("is not recognized", error);
            Assert.DoesNotContain("is missing", error);
            Assert.DoesNotContain("not specified in the contract", error);
            // A fresh random Guid cannot match a session the server holds, so the session lookup
            // itself must fail.
            Assert.Contains("Session not found", ErrorOf(Guid.NewGuid().ToString(), name, parameters));
        }

        [Fact]
        public void TheCreateNewDocumentAndRevisionPagesNeedTheSourceDocumentAndASession()
        {
            // Only sourceRevisionID is sent, and sourceDocumentID must be among the parameters
            // reported missing.
            Assert.Contains("'sourceDocumentID' is missing", ErrorOf(null, "DocumentImport\\InitializeCreateNewDocumentDialog", ("sourceRevisionID", 1L)));
            AssertHeldButNeedsASession("DocumentImport\\InitializeCreateNewDocumentDialog",
                ("sourceDocumentID", 1L), ("sourceRenditionID", 0L), ("sourceRevisionID", 0L));
            AssertHeldButNeedsASession("DocumentImport\\GetDocRevRenInfo",
                ("documentID", 1L), ("documentTypeID", 2L), ("wfUserInterfaceKey", Guid.NewGuid().ToString()));
        }

        [Fact]
        public void TheContextMenuPagesNeedTheirDocumentAndASession()
        {
            // Sent with no parameters at all.
            Assert.Contains("'documentID' is missing", ErrorOf(null, "ContextMenuActions\\CheckSaveToFileRights"));
            AssertHeldButNeedsASession("ContextMenuActions\\CheckMailRecipientRights", ("documentID", "7"));
            // This request is sent documentId with a lower-case d, and the helper's contract check
            // must still pass with that spelling.
            AssertHeldButNeedsASession("ContextMenuActions\\RevisionRenditionDlg", ("documentId", 7L));
            AssertHeldButNeedsASession("ContextMenuActions\\GetSingleAuditLog", ("documentID", 7L));
            // documentIDs is sent as one comma-separated string.
            AssertHeldButNeedsASession("ContextMenuActions\\InitServerPrintQueue", ("documentIDs", "7,8"));
            AssertHeldButNeedsASession("ContextMenuActions\\GetDocumentProperties", ("documentID", 7L));
            // Sent with every parameter except printProperties.
            Assert.Contains("'printProperties' is missing", ErrorOf(null, "ContextMenuActions\\ProcessServerPrintRequest",
                ("queueID", 1L), ("formatID", 1L), ("documentIDs", "7")));
        }

        [Fact]
        public void ChangingThePasswordNeedsItsVerificationAndASession()
        {
            Assert.Contains("'VerifyPassword' is missing", ErrorOf(null, "UserOptions\\ChangePassword", ("OldPassword", "a"), ("NewPassword", "b")));
            AssertHeldButNeedsASession("UserOptions\\ChangePassword", ("OldPassword", "a"), ("NewPassword", "b"), ("VerifyPassword", "b"));
        }

        [Fact]
        public void SavingMarkupsAndRedactionsNeedsTheShapesAndASession()
        {
            // A list of one redaction element with pageID 0 serves as both the redactions and the
            // markups parameter.
            var shapes = new ElementList("redaction");
            var shape = new Element("redaction");
            shape["pageID"] = 0L;
            shapes.Add(shape);
            // Several parameters are left out here; the check only requires that redactions is
            // among those named as missing.
            Assert.Contains("'redactions' is missing", ErrorOf(null, "Redactions\\SaveRedactions", ("documentID", 1L), ("revisionID", 0L), ("fileTypeID", 2L)));
            AssertHeldButNeedsASession("Redactions\\SaveRedactions",
                ("documentID", 1L), ("revisionID", 0L), ("fileTypeID", 2L), ("isOverlaid", true), ("comment", "c"), ("redactions", shapes));
            AssertHeldButNeedsASession("Markups\\SaveMarkups",
                ("documentID", 1L), ("revisionID", 0L), ("fileTypeID", 2L), ("comment", "c"), ("markups", shapes));
        }
    }
}
