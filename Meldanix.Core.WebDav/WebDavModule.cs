/*
 * Builds WebDAV URLs for documents and checks whether a document may be opened or locked for
 * WebDAV editing. Initialize reads the WebDAV location setting once per instance. GetUri needs
 * that location to be non-empty; it then checks the document type, picks a file extension, creates
 * a one-time-use access token for the document, revision and rendition, and formats it all into
 * the URL. CanLockDocument runs its checks in order and reports the first failure with a message.
 * getFileExtension resolves the revision and rendition, falling back to the latest revision and
 * the default rendition for negative IDs.
 */
using Meldanix.Core.Security;
using System;
using System.Linq;


namespace Meldanix.Core.WebDav
{
    public class WebDavModule : Module
    {
        #region Constants

        /// <summary>
        /// Default Revision to be opened (latest) when working with the WebDAV Module
        /// </summary>
        private const long DefaultRevision = -1;

        /// <summary>
        /// Default rendition to be opened (native) when working with the WebDAV Module
        /// </summary>
        private const long DefaultRendition = -1;
        #endregion
        #region Constants
        private const string WebdavLocationSetting = "webdavlocation";

        /// <summary>
        /// Url formatted as {0}/{1}|{2}/{3}/file.{4}
        /// Where 0 is webdav server, 1 is the access token, 2 is the user ID, 3 is ID or ID_revision_rendition, 4 is the file extension
        /// </summary>
        private const string WebdavUrlFormat = "{0}/{1}|{2}/{3}/file.{4}";

        /// <summary>
        /// Time in Minutes the WebDAV Valid URLs will be cached for.
        /// </summary>
        public const long SessionExpirationTimeout = 30;
        #endregion
        #region Private Members

        private Session _session;
        private string _webDavLocation;
        private bool _isInitialized = false;

        #endregion

        #region Constructors

        public WebDavModule(Session session)
        {
            this.Initialize(session);
        }

        #endregion

        #region Overrides/Interfaces

        /// <summary>
        /// The _isInitialized guard makes repeated calls do nothing, so the session and location
        /// set by the constructor are kept even if a different session is passed later.
        /// </summary>
        public override void Initialize(Session session)
        {
            if (!this._isInitialized)
            {
                this._session = session;
                Meldanix.SystemSetting webDav = global::Meldanix.SystemSetting.WebdavLocation;
                // Falls back to an empty string when the setting is absent, which makes GetUri
                // return an empty string for every document.
                this._webDavLocation = SystemSettings.GetSystemSettings(this._session.DataSourceName).GetSetting(webDav, String.Empty);
                this._isInitialized = true;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns an empty string when no WebDAV location is set, when the document type fails
        /// CanOpenInWebDAV, or when token creation yields an empty value.
        /// </summary>
        public string GetUri(long documentId, long revision, long rendition, string extension = null)
        {
            string fileUrl = string.Empty;

            if (this._webDavLocation.IsNotNullOrEmpty())
            {
                // Within this branch the URL segment is ID_revision_rendition only when both
                // revision and rendition are positive, e.g. 12_3_4; otherwise it is the bare
                // document ID.
                var doc = Document.FromID(_session, documentId);
                if (this.CanOpenInWebDAV(doc))
                {
                    // Assure that if the extension is defined we don't overwrite it
                    var fileExtension = extension.IsNotNullOrEmpty() ? extension : getFileExtension(_session, documentId, revision, rendition);

                    // The Revision and Rendition inside the URL (if set)
                    string revisionRendition = (revision > 0 && rendition > 0)
                        ? string.Format("{0}_{1}_{2}", documentId, revision, rendition)
                        : documentId.ToString();

                    DocumentContextData contextData = new Meldanix.Core.Security.DocumentContextData(null)
                    {
                        ID = documentId,
                        RenditionID = rendition,
                        RevisionID = revision
                    };

                    // The token expires after 60 minutes and may be used once. It is URL-safe
                    // Base64 encoded into the URL, giving for example
                    // location/token|userID/12_3_4/file.docx.
                    string token = Meldanix.Core.Security.CoreAccessTokenManager.CreateToken(
                        this._session,
                        TimeSpan.FromMinutes(60),
                        global::Meldanix.Common.Core.CoreAccessTokenProduct.WebDav,
                        global::Meldanix.Common.Core.CoreAccessTokenType.Resource,
                        Meldanix.Common.Core.CoreAccessTokenFlags.OneTimeUse,
                        contextData);

                    if (token.IsNotNullOrEmpty())
                    {
                        // formating from {0}/{1}|{2}/{3}/file.{4} to webdavserverlocation/((tokengoeshere))|userid/ID_REV_REND/file.EXT
                        fileUrl = String.Format(WebDavModule.WebdavUrlFormat,
                                                this._webDavLocation,
                                                StringUtils.UrlSafeBase64Encode(token),
                                                this._session.User.ID,
                                                revisionRendition,
                                                fileExtension);
                    }
                }
            }
            return fileUrl;
        }

        public bool CanOpenInWebDAV(Document document)
        {
            DocumentType.DocumentTypeOptions options = document.DocumentType.Options;
            // All three document type options must hold: persistent checkout allowed, not
            // read-only, and revisable.
            return options.AllowPersistentCheckout && !options.ReadOnly && options.Revisable;
        }

        public Tuple<bool, string> CanLockDocument(Document doc, long requestedRevison = -1)
        {
            string failureMessage = String.Empty;
            bool success = true;
            // The checks run in this order and stop at the first failure, so the message names
            // only that one; when all pass, success is true and the message is empty.
            if (!this.CanOpenInWebDAV(doc))
            {
                success = false;
                failureMessage = "The document cannot be opened in WebDAV because its Document Type does not meet the WebDAV requirements.";
            }
            else if (!User.GetDocumentTypePrivileges(this._session, DocumentPrivilege.CreateRevision, doc))
            {
                success = false;
                failureMessage = "The user does not have priveleges to create new revisions, this is required for editing documents in WebDAV";
            }
            else if (doc.LatestRevisionID != requestedRevison && requestedRevison >= 0)
            {
                success = false;
                failureMessage = "Cannot open old document revisions for editing in WebDAV, only the latest revision is supported for editing.";
            }
            else if (CheckOutItemPersistent.IsDocumentCheckedOut(_session, doc.ID))
            {
                success = false;
                failureMessage = "The document is locked by another user.";
            }

            return new Tuple<bool, string>(success, failureMessage);
        }

        #endregion

        #region private methods

        private static string getFileExtension(Session session, long docId, long revision, long rendition)
        {
            string extension;
            Document doc = Document.FromID(session, docId);
            Revision rev;
            // A negative revision selects the latest revision, which is read with the ViewRevision
            // privilege check overridden for the duration of the using block.
            if (revision < 0)
            {
                // we need a non-softdeleted automatically
                // we get here if it's (-1,-1), (-1, consoled), (-1, soft-deleted) 
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewRevision))
                {
                    rev = doc.LatestRevision;
                }
            }
            else
            {
                rev = doc.Revisions.OfType<Revision>().SingleOrDefault(rev2 => rev2.ID == revision);
            }

            // A negative rendition selects the revision's default rendition; otherwise the first
            // rendition with a matching ID is used.
            Rendition ren = (rendition < 0)
                                ? rev.DefaultRendition
                                : rev.Renditions.OfType<Rendition>().FirstOrDefault(rnd => rnd.ID == rendition);

            extension = ren.FileExtension;
            // When the rendition's own extension is empty or the placeholder "___" in any case,
            // the extension of its file type is used instead.
            if (string.IsNullOrEmpty(extension) || string.Equals(extension, "___", StringComparison.InvariantCultureIgnoreCase))
            {
                extension = ren.FileType.Extension;
            }

            return extension;
        }

        #endregion
    }
}
