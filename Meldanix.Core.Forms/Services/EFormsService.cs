/*
 * Turns requests for electronic forms into response models. It resolves which stored rendition of
 * a document to serve, decides whether an HTML form is sent as read-only or writable, reads the
 * first page through DocumentDataProvider and returns it as Base64 text with a content type.
 * Rendition choice and view-rights checks run through GetRendition, GetOverriddenRendition and
 * HasRightsToViewRendition. Autofill requests go through SetKeysetExpansionProperties before the
 * page is read, so keyset settings are already on the GetPageProperties the page request uses.
 * Other methods list the forms a user can create and write submitted values back as a new revision
 * or an overwrite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms.Models;
using Meldanix.Core.Keysets;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Data.Legacy;
using Meldanix.Logging;

    namespace Meldanix.Core.Forms.Services
    {
        /// <summary>
        /// Holds no per-request state beyond the static display-type set, so each public method
        /// builds its own GetPageProperties and DocumentDataProvider from the Session it is given.
        /// </summary>
        public class EFormsService : IEFormsService
        {
            /// <summary>
            /// Text-encoded display types that may take a caller-chosen character encoding. These
            /// are all of StreamUtils.TextEncodedTypes except EmailMessage, HTML, RTF and
            /// JavaScript. GetHtmlDocument checks a rendition's display type against this set
            /// before applying the encoding argument.
            /// </summary>
            private static readonly HashSet<DisplayType> TEXT_ENCODING_DISPLAYTYPES =
                                    new HashSet<DisplayType>(
                                        StreamUtils.TextEncodedTypes.Where(
                                            displayType => displayType != DisplayType.EmailMessage &&
                                                           displayType != DisplayType.HTML &&
                                                           displayType != DisplayType.RTF &&
                                                           !(displayType == DisplayType.JavaScript)));

        //
        // ImageProviderUrl
        //
        //  Generates the image provider URL path
        //
        /// <summary>
        /// eFormImageProviderUrl
        /// </summary>
        /// <param name="virtualRoot"></param>
        /// <param name="docId"></param>
        /// <returns></returns>
        private string ImageProviderUrl(string virtualRoot, long docId)
            {
            // Not an interpolated string: the result keeps the literal tokens {docID} and {pageID}
            // after the virtual root, and docId is not placed into it. For a root of "/app" the
            // result starts "/app/FileServiceHandler.ashx?docID={docID}".
            return virtualRoot + "/FileServiceHandler.ashx?docID={docID}&pageID={pageID}&contentType=image/jpeg";
            }

        /// <summary>
        /// Reads the loosely typed override argument as a FileTypes flag value, so callers can pass
        /// any boxed integer or numeric string.
        /// </summary>
        private FileTypes GetOverrideFileTypes(object overrideType)
            {
            // Zero means "no override". GetRendition uses that value to choose between the
            // override path and the revision-based paths.
            FileTypes overrideFileTypes = 0;
            if (overrideType != null)
                {
                // Convert.ToInt64 throws on a value it cannot turn into a number, so a non-numeric
                // override fails here rather than being ignored.
                overrideFileTypes = (FileTypes)Convert.ToInt64(overrideType);
                }
            return overrideFileTypes;
            }

        //
        // GetOverriddenRendition
        //
        //  According to the docuemnt and the user, try and figure out the required rendition
        //
        private Rendition GetOverriddenRendition(Document requestedDocument, object overrideFileType, long revisionId)
            {
            Rendition rendition = null;
            // A negative revisionId selects the latest revision. When no revision is found, the
            // method returns null, and GetRendition reports that as insufficient rights.
            Revision revision = GetRevision(revisionId, requestedDocument);
            if (revision != null)
                {
                // Picks the first rendition of that revision whose FileTypeID equals the numeric
                // override. For example, an override of 16 matches only a rendition with
                // FileTypeID 16 on the chosen revision.
                rendition = requestedDocument.GetRenditions().Cast<Rendition>().Where(r => r.RevisionID == revision.ID).FirstOrDefault(r => r.FileTypeID == (long)GetOverrideFileTypes(overrideFileType));
                if (rendition == null)
                    {
                    // if a match is not found to the overriddenType then fall back to
                    // the default that is allowed based on the user.
                    rendition = revision.DefaultRendition;
                    Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, "trace", "No rendition is matching the overriden file type, so, falling back to the default allowed by this user");
                    }
                }

            return rendition;
            }

        private Revision GetRevision(long revisionId, Document requestedDocument)
            {
            // Negative IDs, including the -1 default used throughout this class, stand for
            // "latest". This lets callers omit a revision without looking it up first.
            if (revisionId < 0)
                {
                revisionId = requestedDocument.LatestRevisionID;
                }
            return requestedDocument.Revisions[revisionId];
            }

        /// <summary>
        /// This method safe-guard for users with record viewing rights that do not have document typw view rights,
        /// and allow them to be able to view documents through URI (serviceHandler).  
        /// </summary>
        /// <param name="session"></param>
        /// <param name="rendition"></param>
        /// <returns></returns>
        private bool HasRightsToViewRendition(Session session, Rendition rendition, Contexts operatingContext)
            {
            // Starts from "no right" and sets true only on one of the matching branches below, so
            // any context or document option not covered leaves the user without view rights.
            bool hasRightsToViewDocument = false;

            // In the two knowledge-transfer contexts, rights come only from the transfer lists for
            // the current user, not from document type privileges.
            if (operatingContext == Contexts.KnowledgeTransfer || operatingContext == Contexts.KnowledgeTransferDialog)
                {
                // Get Document List..
                Collaboration.Module dbcmodule = new Collaboration.Module(session);
                Collaboration.KnowledgeTransfer.KnowledgeTransfer kt = dbcmodule.GetKnowledgeTransfer();
                Collaboration.KnowledgeTransfer.DocumentList documentList = kt.GetDocumentsToApproveForOBUser(session.User.ID);
                Collaboration.KnowledgeTransfer.DocumentList docsToViewList = kt.GetDocumentsToViewForOBUser(session.User.ID);
          
                // Merges the "to approve" and "to view" lists so a single search covers both. A
                // document on either list grants the right.
                DataObjectListBase<Meldanix.Core.Collaboration.KnowledgeTransfer.Document> transferDocs = new Collaboration.KnowledgeTransfer.DocumentList();
                transferDocs.AddRange(documentList);
                transferDocs.AddRange(docsToViewList);
                // The match needs both the document ID and the exact revision of the rendition.
                // Another revision of the same document on the lists does not grant access.
                if (transferDocs.Find(d => d.OnbaseDocumentID == rendition.DocumentID && d.DocumentRevision == rendition.RevisionID) != null)
                    {
                    hasRightsToViewDocument = true;
                    }
                }
            else
                {
                Document doc = rendition.Document;

                // ViewRevisions on the document type grants access to any rendition without
                // further checks.
                if (User.GetDocumentTypePrivileges(session, DocumentPrivilege.ViewRevisions, (IDocument)doc))
                    {
                    hasRightsToViewDocument = true;
                    }
                else if (doc.DocumentType.Options.AllowVersioning)
                    {
                    bool hasAccessToOverrideVersioning = User.GetDocumentTypePrivileges(session, DocumentPrivilege.ViewVersions, (IDocument)doc);
                    // On versioned types without ViewRevisions, the rendition must belong to a
                    // version (VersionID above zero). ViewVersions allows any version; otherwise
                    // only the highest version is allowed. Because this branch was taken, the
                    // latest-revision test below is never reached for versioned types.
                    if ((rendition.VersionID > 0) && (hasAccessToOverrideVersioning || rendition.VersionID == doc.HighestVersion))
                        {
                        hasRightsToViewDocument = true;
                        }
                    }
                else if (rendition.RevisionID == doc.MaximumRevisionID)
                    {
                    // On types that are neither covered by ViewRevisions nor versioned, only the
                    // newest revision (MaximumRevisionID) may be viewed.
                    hasRightsToViewDocument = true;
                    }

                }

            return hasRightsToViewDocument;
            }

        //
        // GetRendition
        //
        //  Based on the input from the user, pull the requested rendition
        //
        private Rendition GetRendition(ref string errMessage, Session session, Document requestedDocument, object overrideFileTypes, long revisionId, long fileTypeId, Contexts operatingContext)
            {
            // Returns null only together with a non-empty errMessage. Every other outcome either
            // yields a rendition or throws from the guard at the end.
            Rendition docRendition = null;

            // Determine Rendition path taken
            if (GetOverrideFileTypes(overrideFileTypes) != 0)
                {
                // First path: a non-zero override file type takes precedence over fileTypeId and
                // the context checks. A null result here means there is neither a matching
                // rendition nor a revision.
                docRendition = GetOverriddenRendition(requestedDocument, overrideFileTypes, revisionId);

                // The override path is not passed through HasRightsToViewRendition. Its only error
                // is the missing-rendition case.
                if (docRendition == null)
                    {
                    errMessage = Meldanix.Localization.Strings.GetString("STR_RC_INSUFFICIENTRIGHTSTOVIEW");
                    }
                }
            else if ((revisionId >= 0) && (operatingContext != Meldanix.Core.ServiceHandlers.Enumerations.Contexts.eSig))
                {
                Revision rev;
                // Second path: an explicit revision outside the eSig context. Revision lookup runs
                // with the ViewRevisions check suspended so that older revisions can be loaded.
                // The actual rights decision is made afterwards, once the rendition is known.
                using (IDisposable superUserRights = session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewRevisions))
                    {
                    rev = requestedDocument.Revisions[revisionId];
                    }
                // Throws when the revision index does not return a revision, instead of letting a
                // null reach the rendition lookup.
                Common.Guard.VerifyArgumentNotNull(rev, "Revision", "Document revision is null.");
                // A positive fileTypeId selects that rendition of the revision. Zero or the -1
                // default falls back to the revision's default rendition.
                if (fileTypeId > 0)
                    {
                    docRendition = rev.Renditions[fileTypeId];
                    }
                else
                    {
                    docRendition = rev.DefaultRendition;
                    Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "trace", "Retrieving document with default rendition");
                    }

                // The rights check runs only for revisable document types. For other types, a
                // rendition loaded under the suspended privilege check is returned as is.
                if (requestedDocument.DocumentType.Options.Revisable && !HasRightsToViewRendition(session, docRendition, operatingContext))
                    {
                    docRendition = null;
                    errMessage = Meldanix.Localization.Strings.GetString("STR_RC_INSUFFICIENTRIGHTSTOVIEW");
                    }
                }
            else
                {
                // Third path: no revision given (negative ID) or the eSig context. The flags below
                // decide between the latest revision and the latest version.
                bool revisable = requestedDocument.DocumentType.Options.Revisable;
                bool allowVersioning = requestedDocument.DocumentType.Options.AllowVersioning;
                bool viewHighestRevisionOnly = User.GetDocumentTypePrivileges(session, DocumentPrivilege.ViewRevisions, (IDocument)requestedDocument);
                // The latest revision is used unless the type is both revisable and versioned, the
                // user lacks ViewRevisions, and the context is not eSig. Example: a revisable,
                // versioned type, no ViewRevisions, normal context → falls through to the version
                // list.
                if (!revisable || !allowVersioning || viewHighestRevisionOnly || operatingContext == Meldanix.Core.ServiceHandlers.Enumerations.Contexts.eSig)
                    {
                    // Both ViewRevisions and ViewVersions checks are suspended while reading
                    // DefaultRenditionOfLatestRevision. The decision that this user may see it was
                    // already made by the condition above.
                    using (IDisposable superUserRights = session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.ViewRevisions, DocumentPrivilege.ViewVersions }))
                        {
                        docRendition = requestedDocument.DefaultRenditionOfLatestRevision;
                        Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "trace", "Retrieving document with default rendition of latest revision");
                        }
                    }
                else
                    {
                    // Users limited to versions get the last entry of the document's version list,
                    // which this code takes as the current version.
                    VersionList versions = requestedDocument.Versions;

                    if (versions.Count > 0)
                        {
                        // Uses the rendition stored on the version itself, so fileTypeId is not
                        // applied on this path.
                        docRendition = versions.Last().Rendition;
                        }
                    else
                        {
                        // A document with no versions that was destroyed by records management or
                        // document retention still falls back to its latest revision. This keeps
                        // such documents retrievable instead of raising an error.
                        if (requestedDocument.IsDestroyedByRecordsManagement || requestedDocument.IsDestroyedByDocumentRetention)
                            {
                            using (IDisposable superUserRights = session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.ViewRevisions, DocumentPrivilege.ViewVersions }))
                                {
                                docRendition = requestedDocument.DefaultRenditionOfLatestRevision;
                                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "trace", "Retrieving document with default rendition of latest revision");
                                }
                            }
                        else
                            {
                            // A versioned document with no versions that was not destroyed yields
                            // no rendition, only this message.
                            errMessage = Meldanix.Localization.Strings.GetString("STR_RC_NOVERSIONFOUND");
                            }
                        }
                    }
                }

            // An error message means a null rendition is expected and is returned to the caller.
            // Without a message, a null rendition is unexpected and the guard throws.
            if (string.IsNullOrEmpty(errMessage))
                {
                Common.Guard.VerifyArgumentNotNull(docRendition, "Rendition", "Document rendition is null.");
                };

            return docRendition;
            }

        private string GetResponseDocumentContentType(GetPageProperties requestProps, Rendition docRendition)
            {
            // Resolves a MIME type for the response in priority steps. Each later step only
            // replaces the value when an earlier step left it empty or generic.
            FileTypes curFormat = docRendition.FileType.FileTypeID;
            string contenttype = string.Empty;

            // HTML, fragment and web-archive file types are reported as text/html only when the
            // request itself asked for TextHtml. Otherwise the file type's own MIME type is used.
            if (curFormat == Meldanix.FileTypes.HTML || curFormat == Meldanix.FileTypes.OTHTMLFragment || curFormat == Meldanix.FileTypes.WebArchive)
                {
                if (requestProps.GeneralProperties.ContentType == Meldanix.Core.ContentType.TextHtml)
                    {
                    contenttype = "text/html";
                    }
                }
            if (String.IsNullOrEmpty(contenttype))
                {
                contenttype = docRendition.FileType.MIMETypeOrDefault;
                }
            // A generic octet-stream type is replaced by the MIME type registered for the first
            // page's extension. This needs the rendition to have at least one page.
            if (contenttype.Equals("application/octet-stream"))
                {
                // Reads Pages[0], so a rendition without pages would fail here rather than fall
                // back.
                contenttype = docRendition.Pages[0].FileTypeXExtensionMimeType.MimeType;
                }

            // Fix MHT and MHTML documents content type since the mime type from DB is wrong
            if (contenttype == "text/html")
                {
                // Strips one leading dot so that both ".mht" and "mht" forms of the stored
                // extension compare equal. Example: ".MHT" becomes "MHT", which matches mht
                // ignoring case.
                string fileExt = docRendition.FileExtension.StartsWith(".", StringComparison.InvariantCultureIgnoreCase) ?
                    docRendition.FileExtension.Substring(1) : docRendition.FileExtension;

                // Only text/html results are checked, so an MHT file already reported under
                // another MIME type keeps that type.
                if (fileExt.Equals(ExtensionString.mht, StringComparison.InvariantCultureIgnoreCase) || fileExt.Equals(ExtensionString.mhtml, StringComparison.InvariantCultureIgnoreCase))
                    {
                    contenttype = "message/rfc822";
                    }
                }

            return contenttype;
            }

        private bool isHTMLDocumentType(Rendition docRendition)
            {
            // These four display types are the ones GetHtmlDocument treats as forms that need the
            // read-only or writable decision.
            switch (docRendition.FileType.DisplayType)
                {
                case DisplayType.HTML:
                case DisplayType.HTMLFragment:
                case DisplayType.WebArchive:
                case DisplayType.EmailMessage: return true;
                default: return false;
                }
            }

        private EFormsDocumentModel GetResponseDocumentAsReadOnlyOrWritable(Platform platformType, Session session, GetPageProperties requestProps, bool readOnly, Document requestedDocument, string docGuid, object overrideFileType, long revisionId, long fileTypeId, Meldanix.Core.ServiceHandlers.Enumerations.Contexts operatingContext, string formAction = "")
            {
            // Edit rights start from the EditDocument privilege. The steps below can only lower
            // them, never raise them.
            bool hasDocTypeAccess = User.GetDocumentTypePrivileges(session, DocumentPrivilege.EditDocument, (IDocument)requestedDocument);
            EFormsDocumentModel eformResponse = new EFormsDocumentModel();
            Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "trace", $"The user has access to the requested document. : {hasDocTypeAccess}");

            // Resolves its own rendition from the revision, file type and override arguments
            // through GetDocRendition. It throws with the localized message when none is found,
            // before any lock logic runs.
            var rendition = GetDocRendition(session, requestedDocument, overrideFileType, revisionId, fileTypeId, operatingContext);
            var curFormat = rendition.FileType.DisplayType;

            // Only HTML and EmailMessage renditions can be served writable. Fragments and web
            // archives are always read-only here.
            if (curFormat != DisplayType.HTML && curFormat != DisplayType.EmailMessage)
                {
                hasDocTypeAccess = false;
                }

            if (readOnly == true)
                {
                hasDocTypeAccess = false; // Session user just wants to view
                }

            // The no-access branch sets ReadOnlyHTML but leaves readOnly at the caller's value.
            // The response's ReadOnly field therefore reflects the argument, not the HTML flag, in
            // this case.
            if (hasDocTypeAccess == false)
                {
                requestProps.HtmlProperties.ReadOnlyHTML = true;
                if (platformType == Platform.Asp)
                    {
                    requestProps.HtmlProperties.FormAction = formAction;
                    }
                }
            else
                {
                // A lock registered for this GUID with keyword record ID -1 is treated as an
                // unlock issued before any lock. The registration is removed before throwing, so a
                // retry with the same GUID does not hit this state again.
                if (string.IsNullOrEmpty(docGuid) == false && FormLockManager.TryGetRegisteredLock(session, docGuid, out long keywordRecordID) && keywordRecordID == -1)
                    {
                    FormLockManager.UnregisterLock(session, docGuid);
                    throw new InvalidOperationException("Unlock was called before attempting to Lock the document.  Guid: " + docGuid);
                    }
                // Only checks whether this session already holds the document lock. Nothing in
                // this method acquires one, so a caller wanting an editable form must lock the
                // document first.
                var hasDocumentLocked = new DocumentModule(session).UserSessionHasDocumentLocked(requestedDocument);

                // Holding the lock overrides a caller's read-only wish only in this branch. The
                // readOnly argument was already folded into hasDocTypeAccess above, so this branch
                // is reached only when readOnly was false.
                if (hasDocumentLocked == true)
                    {
                    readOnly = false;
                    eformResponse.ObtainedLock = hasDocumentLocked;
                    if (platformType == Platform.Asp)
                        {
                        requestProps.HtmlProperties.FormAction = formAction;
                        }
                    }
                else
                    {
                    // We didnt get the lock, try and render the document as ReadPnly
                    requestProps.HtmlProperties.ReadOnlyHTML = true;
                    // Without the lock, both the HTML flag and the returned ReadOnly value are
                    // set, so the client is told it cannot save.
                    readOnly = true;
                    if (platformType == Platform.Asp)
                        {
                        requestProps.HtmlProperties.FormAction = formAction;
                        }
                    }
                }
            // The returned model carries only ReadOnly and ObtainedLock. GetHtmlDocument fills in
            // content and type afterwards.
            eformResponse.ReadOnly = readOnly;

            return eformResponse;
            }

        //
        // SetKeysetExpansionProperties
        //
        //  This routine is used for Keyset Expansion.  If the user is suposed to get more than one KeyValue
        //  back marking it as such.
        //
        //  If there is more than one match on the primary index, then we return the value that the user
        //  filled in.
        private string SetKeysetExpansionProperties(Session session, KeysetExpansionProperties props, long keysetId, long keysetInstanceId, string keysetDataInstanceId, PostData postData, DocumentType docType)
            {
            // Keyset work starts only when a keyset is given (anything but -1) or a positive
            // instance exists. Otherwise the props are untouched and null is returned.
            if (keysetId != -1 || keysetInstanceId > 0)
                {
                // Without post data there is no primary value to look up, so no autofill settings
                // are applied at all.
                if (postData != null)
                    {
                    string primaryValueWithMultipleAutofillResults = null;
                    props.AutoFillKeywords = true;

                    props.KeysetID = keysetId;
                    props.KeysetRecordInstance = keysetInstanceId;
                    // Blank and duplicate keyword values are kept, so autofill sees exactly what
                    // the form posted.
                    props.RemoveBlanks = false;
                    props.RemoveDuplicates = false;
                    // A specific data instance (anything but empty or "-1") pins the autofill row.
                    // The multiple-match check below is skipped, and null is returned.
                    if (StringUtils.IsNotNullOrEmpty(keysetDataInstanceId) && keysetDataInstanceId != "-1")
                        {
                        props.KeysetDataInstanceID = keysetDataInstanceId;
                        }
                    else
                        {
                        // A keyset ID of 0 means "use the document type's autofill keyset".
                        // Because the parameter is a local copy, props.KeysetID keeps the 0 set
                        // above.
                        if (keysetId == 0)
                            {
                            keysetId = docType.AutofillKeysetID;
                            }

                        // A keyset ID of -1 that got past the first test through a positive
                        // instance ID stops here. Only the basic props are set.
                        if (keysetId > 0)
                            {
                            Keyset keyset;
                            if ((keyset = Keyset.GetKeysets(session.DataSourceName).Find(keysetId)) != null)
                                {
                                // A security-masked primary keyword without the
                                // AccessSecurityMasked client privilege turns autofill off
                                // entirely.
                                if (keyset.PrimaryKeywordType.IsSecurityMasked && !User.AccessPermissions(session, ClientPrivilege.AccessSecurityMasked))
                                    {
                                    props.AutoFillKeywords = false;
                                    }
                                else if (!keyset.ExpandAllMatches)
                                    {
                                    // Keysets that expand all matches need no decision, so
                                    // counting is done only when ExpandAllMatches is off.
                                    KeywordType keywordType = keyset.PrimaryKeywordType;
                                    // Field names use the keyword type ID with a double underscore
                                    // and an instance suffix that defaults to 1. Example: type ID
                                    // 105 and instance 0 → "OBKey__105_1".
                                    string keywordValue = postData.GetFirstValue("OBKey__" + keywordType.ID + "_" + ((keysetInstanceId > 0) ? keysetInstanceId : 1));
                                    if (StringUtils.IsNullOrEmpty(keywordValue))
                                        {
                                        // Fallback by name with spaces turned into underscores,
                                        // for example "Account Number" with instance 2 →
                                        // "OBKey_Account_Number_2".
                                        keywordValue = postData.GetFirstValue("OBKey_" + keywordType.Name.Replace(' ', '_') + "_" + ((keysetInstanceId > 0) ? keysetInstanceId : 1));
                                        }

                                    if (StringUtils.IsNotNullOrEmpty(keywordValue))
                                        {
                                        var keyword = keywordType.CreateKeyword(session);
                                        if (keyword != null)
                                            {
                                            keyword.SetNormalizedString(keywordValue);
                                            Meldanix.Common.Core.Keywords.KeywordList kwl = new KeywordList();
                                            kwl.Add(keyword);
                                            // Standard keysets count matches in the database.
                                            // External keysets count the rows FindData returns.
                                            // Either way, more than one match means the user has
                                            // to choose.
                                            if (keyset.Standard)
                                                {
                                                long count = keyset.CountResults(session, kwl, false);
                                                if (count > 1)
                                                    {
                                                    primaryValueWithMultipleAutofillResults = keywordValue;
                                                    }
                                                }
                                            else if (keyset.External)
                                                {
                                                if (keyset.FindData(session, keyword).Count() > 1)
                                                    {
                                                    primaryValueWithMultipleAutofillResults = keywordValue;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    // Returning the posted primary value tells the caller that several autofill
                    // rows match it. Expansion is switched on only in that case.
                    if (StringUtils.IsNotNullOrEmpty(primaryValueWithMultipleAutofillResults))
                        {
                        props.KeysetExpansionOptions = KeysetExpansionOptions.ExpandKeysets;
                        return primaryValueWithMultipleAutofillResults;
                        }
                    }
                }
            // Null means either that no keyset work was done or that the primary value matched at
            // most one row.
            return null;
            }

        private bool ReadOnlyHtml(Session session, Document doc)
            {
            // True when the user cannot edit the type or this session does not hold the document
            // lock. Both are needed for an editable form.
            return !User.GetDocumentTypePrivileges(session, DocumentPrivilege.EditDocument, (IDocument)doc)
                || !new DocumentModule(session).UserSessionHasDocumentLocked(doc);
            }

        /// <summary>
        /// Gets an Electronic Form template
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentTypeID"></param>
        /// <param name="institutionID"></param>
        /// <param name="fromWV"></param>
        /// <returns></returns>
        public EFormsTemplateModel GetEFormsTemplate(Platform platformType, Session session, long documentTypeID, long institutionID, bool fromWV = false, string virtualRoot = "", string mobileGuid = "", string pathFormProc = "", string pathFormProcHandler = "")
            {
            // Stays -1 only until a matching form is found. If none matches, the method throws
            // before the value is used.
            long formDocID = -1;

            // Client side may not bother passing the document type but also proerty "istemplate" is false so document type cannot be retrieved ...so programiticaly determine if eformtype can be displayed.
            DocumentType foundDocType = DocumentType.GetDocumentTypes(session).Find(documentTypeID);

            GetPageProperties requestProps = new GetPageProperties();
            requestProps.TargetEFormDocumentType = foundDocType;

            // The type was looked up by ID alone. An unknown ID throws the same invalid-form-type
            // error as a type with no form.
            if (requestProps.TargetEFormDocumentType == null)
                {
                throw new Meldanix.Core.DocumentTypeNotFoundException(Meldanix.Localization.Strings.GetString("STR_RC_INVALIDEFORMDOCTYPE"));
                }

            var systemProps = SystemProperties.GetSystemProperties(session.DataSourceName);

            // Institutional and security-administration levels both count as multi-tenant. Missing
            // system properties count as single-tenant.
            bool multipleTenancy = systemProps != null && (systemProps.InstitutionLevel == InstitutionLevel.Institutional ||
                                                      systemProps.InstitutionLevel == InstitutionLevel.SecurityAdministration);

            // See us 53661: assume current user's institution if we're creating a new document on a multi-tenant system.
            if (multipleTenancy && institutionID == 0 && foundDocType.Options.RevisableByInstitution && !session.User.Settings.InstitutionalSuperUser)
                {
                // For a new document on a multi-tenant system, institution 0 becomes the user's
                // own institution when the type is revisable by institution and the user is not an
                // institutional super user.
                institutionID = session.User.InstitutionID;
                }

            // The institution reaches the page request only on multi-tenant systems. A remaining 0
            // is left off.
            if (multipleTenancy && institutionID != 0)
                {
                requestProps.HtmlProperties.InstitutionID = institutionID;
                }

            ElectronicForm matchedForm = null;
            var electronicForms = ElectronicForm.GetElectronicForms(session);
            // A null form list is read as empty, which leads to the not-found exception below
            // instead of a null reference.
            foreach (var electronicForm in electronicForms ?? Enumerable.Empty<ElectronicForm>())
                {
                // The first form for the document type wins. On multi-tenant systems, its
                // institution must also equal institutionID, so an unmatched institution finds no
                // form even if one exists for another institution.
                if (electronicForm.DocumentTypeID == foundDocType.ID && (!multipleTenancy || (multipleTenancy && electronicForm.InstitutionID == institutionID)))
                    {
                    formDocID = electronicForm.DocumentID;
                    matchedForm = electronicForm;
                    break;
                    }
                }

            // No matching form is reported with the same exception as an unknown document type.
            if (matchedForm == null)
                {
                throw new Meldanix.Core.DocumentTypeNotFoundException(Meldanix.Localization.Strings.GetString("STR_RC_INVALIDEFORMDOCTYPE"));
                }

            //Set up url for form prod
            if (platformType == Platform.Asp)
                {
                if (string.IsNullOrEmpty(mobileGuid))
                    {
                    // Builds the form post-back URL. Example: pathFormProc "/proc.aspx", form doc
                    // 42, institution 0, type 7, fromWV true →
                    // "/proc.aspx?eFormDocID=42&institutionID=0&docTypeID=7&fromWV=true".
                    requestProps.HtmlProperties.FormAction = string.Format("{0}?eFormDocID={1}&institutionID={2}&docTypeID={3}{4}",
                                                                               pathFormProc, formDocID, institutionID, foundDocType.ID, (fromWV ? "&fromWV=true" : ""));
                    }
                else
                    {
                    // With a mobile GUID, the handler path is used and the GUID is appended in
                    // place of the fromWV flag.
                    requestProps.HtmlProperties.FormAction = string.Format("{0}?eFormDocID={1}&institutionID={2}&docTypeID={3}{4}",
                                                                               pathFormProcHandler, formDocID, institutionID, foundDocType.ID, ("&mobileguid=" + mobileGuid));
                    }
                // The doc ID passed here does not appear in the URL, which keeps its {docID} and
                // {pageID} tokens.
                requestProps.HtmlProperties.ImageProvider = ImageProviderUrl(virtualRoot, 0);
                }

            var docDataProvider = new DocumentDataProvider(session);
            Byte[] testtest;

            // Reads page 0 of the form's template rendition. The stream's full length sizes the
            // buffer, so a stream without a known length would fail here.
            using (PageData pageData = docDataProvider.GetPage(matchedForm.TemplateRendition, 0, requestProps))
                {
                using (Stream decompressedStm = pageData.Stream)
                    {
                    testtest = new byte[decompressedStm.Length];
                    decompressedStm.Read(testtest, 0, (int)decompressedStm.Length);
                    }
                }

            // TemplateId carries the document type ID and DocumentTypeId carries the form's
            // document ID, as the assignments below show.
            return new EFormsTemplateModel()
                {
                TemplateId = documentTypeID.ToString(),
                DocumentTypeId = formDocID.ToString(),
                DocumentContent = Convert.ToBase64String(testtest),
                InstitutionId = institutionID.ToString()
                };
            }

        /// <summary>
        /// check is user is instituional super user and expected documenet type id is institutionally rivisable
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentTypeId"></param>
        /// <returns></returns>
        public bool isInstitutionalSuperUserAndDocTypeRevisable(Session session, long documentTypeId)
            {
            // Uses the same multi-tenancy test as GetEFormsTemplate, so both methods agree on when
            // institutions apply.
            var systemProps = SystemProperties.GetSystemProperties(session.DataSourceName);

            DocumentType foundDocType = DocumentType.GetDocumentTypes(session).Find(documentTypeId);
            if (foundDocType == null)
                {
                throw new Meldanix.Core.DocumentTypeNotFoundException(Meldanix.Localization.Strings.GetString("STR_RC_INVALIDEFORMDOCTYPE"));
                }
            bool multipleTenancy = systemProps != null && (systemProps.InstitutionLevel == InstitutionLevel.Institutional ||
                                                      systemProps.InstitutionLevel == InstitutionLevel.SecurityAdministration);

            // True only when all three hold: a multi-tenant system, a type revisable by
            // institution, and a user flagged as institutional super user.
            return multipleTenancy && foundDocType.Options.RevisableByInstitution && session.User.Settings.InstitutionalSuperUser;

            }

        /// <summary>
        /// Check is database is institutional and expected documenet type id is institutionally rivisable
        /// </summary>
        /// <param name="session"></param>
        /// <param name="documentTypeId"></param>
        /// <returns></returns>
        public bool isDatabaseInstitutionalAndDocTypeRevisable(Session session, long documentTypeId)
            {
            var systemProps = SystemProperties.GetSystemProperties(session.DataSourceName);

            DocumentType foundDocType = DocumentType.GetDocumentTypes(session).Find(documentTypeId);
            if (foundDocType == null)
                {
                throw new Meldanix.Core.DocumentTypeNotFoundException(Meldanix.Localization.Strings.GetString("STR_RC_INVALIDEFORMDOCTYPE"));
                }
            bool multipleTenancy = systemProps != null && (systemProps.InstitutionLevel == InstitutionLevel.Institutional ||
                                                      systemProps.InstitutionLevel == InstitutionLevel.SecurityAdministration);
            // Same as the method above without the super-user condition, so it answers for the
            // system and type alone.
            return multipleTenancy && foundDocType.Options.RevisableByInstitution;

            }


        public InstitutionList GetInstitutionList(string dataSourceName)
            {
            // Returns the institutions of the named data source unchanged.
            return Institution.GetInstitutions(dataSourceName);
            }
        public Meldanix.Core.Rendition GetDocRendition(Session session
                                                    , Document requestedDocument
                                                    , object overrideFileType = null
                                                    , long revisionId = -1
                                                    , long fileTypeId = -1
                                                    , Contexts operatingContext = 0
                                                    )
            {
            // Starts empty, so GetRendition's own null guard still runs. Any message it sets is
            // used as the text of the guard below.
            string log_message = string.Empty;
            Rendition docRendition = GetRendition(ref log_message, session, requestedDocument, overrideFileType, revisionId, fileTypeId, operatingContext);
            // Makes this public method never return null: a missing rendition throws with the
            // localized reason GetRendition recorded.
            Common.Guard.VerifyArgumentNotNull(docRendition, "Rendition", log_message);
            return docRendition;
            }
        /// <summary>
        /// Gets an Electronic Form
        /// </summary>
        /// <param name="session"></param>
        /// <param name="requestedDocument"></param>
        /// <param name="readOnly"></param>
        /// <param name="keySetId"></param>
        /// <param name="autoFillingKeyset"></param>
        /// <param name="formPostData"></param>
        /// <param name="encoding"></param>
        /// <param name="revisionId"></param>
        /// <param name="fileTypeId"></param>
        /// <param name="overrideFileType"></param>
        /// <param name="docGuid"></param>
        /// <param name="eFormImageProviderUrl"></param>
        /// <returns></returns>
        public EFormsDocumentModel GetHtmlDocument(Platform platformType
                                                   , Session session
                                                   , Document requestedDocument
                                                   , string eFormImageProviderUrl
                                                   , bool readOnly
                                                   , string docGuid
                                                   , Rendition docRendition
                                                   , long keySetId = -1
                                                   , bool autoFillingKeyset = false
                                                   , string formPostData = ""
                                                   , long encoding = 0
                                                   , long revisionId = -1
                                                   , long fileTypeId = -1
                                                   , Meldanix.Core.ServiceHandlers.Enumerations.Contexts operatingContext = 0
                                                   , string formAction = ""
                                                   , object overrideFileType = null)
            {
            // Each call builds fresh request properties, so autofill, encoding and HTML settings
            // from one request never carry into another.
            GetPageProperties requestProps = new GetPageProperties();
            EFormsDocumentModel eformResponse = new EFormsDocumentModel();

            // Autofill sets the target type, the keyset and the posted values. The keyset is not
            // run through SetKeysetExpansionProperties, so no multiple-match check happens on this
            // path.
            if (autoFillingKeyset)
                {
                requestProps.TargetEFormDocumentType = DocumentType.GetDocumentTypes(session).Find(requestedDocument.DocumentTypeID);
                requestProps.KeysetExpansionProperties.KeysetID = keySetId;
                requestProps.KeysetExpansionProperties.AutoFillKeywords = true;
                // The form data arrives as a diskgroup string and is parsed without extracting or
                // unescaping values.
                requestProps.HtmlProperties.PostData = PostData.FromDiskgroupString(formPostData, extractAndUnescape: false);
                }

            // An encoding of 0 or less keeps the default. A positive value is applied only to text
            // display types in TEXT_ENCODING_DISPLAYTYPES.
            if (encoding > 0 && TEXT_ENCODING_DISPLAYTYPES.Contains(docRendition.FileType.DisplayType))
                {
                // The number is used as a code page, for example 1252 →
                // Encoding.GetEncoding(1252). An unknown code page makes GetEncoding throw.
                requestProps.TextProperties.TextEncoding = Encoding.GetEncoding(Meldanix.Common.OnBaseUtility.ConvertToInt32(encoding));
                }

            requestProps.HtmlProperties.ImageProvider = eFormImageProviderUrl;

            // Only HTML-like renditions get the lock and read-only decision. For other types,
            // eformResponse stays a fresh model and only content fields are filled.
            if (isHTMLDocumentType(docRendition))
                {
                try
                    {
                    // The read-only decision uses a rendition resolved from revisionId, fileTypeId
                    // and overrideFileType, while the content below is read from the docRendition
                    // argument.
                    eformResponse = GetResponseDocumentAsReadOnlyOrWritable(platformType, session, requestProps, readOnly, requestedDocument, docGuid, overrideFileType, revisionId, fileTypeId, operatingContext, formAction);
                    Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, "trace", $"Retrieving document as Read-Only: {eformResponse.ReadOnly}");
                    }
                catch (InvalidOperationException except)
                    {
                    throw except;
                    }
                }

            // The institution comes from the rendition's own document, replacing nothing set
            // earlier in this method.
            requestProps.HtmlProperties.InstitutionID = docRendition.Document.Institution;

            var docDataProvider = new DocumentDataProvider(session);

            byte[] fileData = null;
            // Only the first page is read, so multi-page renditions return their first page alone.
            using (PageData pageData = docDataProvider.GetPage(docRendition, docRendition.Pages[0], requestProps))
                {
                Stream fileStream = pageData.Stream;
                fileData = new Byte[fileStream.Length];
                fileStream.Read(fileData, 0, (int)fileStream.Length);
                }

            // Uses the request's ContentType and the rendition's file type, as described in
            // GetResponseDocumentContentType.
            var docType = GetResponseDocumentContentType(requestProps, docRendition);

            // These fields are set after GetResponseDocumentAsReadOnlyOrWritable, so they are
            // added to its ReadOnly and ObtainedLock values rather than replacing them.
            eformResponse.DocumentTypeId = requestedDocument.DocumentTypeID.ToString();
            eformResponse.ContentType = docType;
            // fileData is assigned inside the using block. It stays null only if GetPage throws,
            // in which case this line is not reached.
            if (fileData != null)
                {
                eformResponse.DocumentContent = Convert.ToBase64String(fileData);
                }

            return eformResponse;
            }

        /// <summary>
        /// Gets a listing of all createable electronic forms including Unity Forms (eForms).
        /// </summary>
        /// <param name="session"></param>
        /// <returns>A list of FormItemsModel objects</returns>
        public FormItemsModel GetCreatableForms(Session session)
            {
            // Items starts as an empty list, so a user without rights or licenses gets an empty
            // result instead of null.
            FormItemsModel formItemsModel = new FormItemsModel();

            formItemsModel.Items = new List<FormItemsModel.FormDetailsModel>();
            // Without the CreateDocument client privilege, neither form source is read.
            if (Meldanix.Core.User.AccessPermissions(session, ClientPrivilege.CreateDocument))
                {
                Meldanix.Core.DocumentTypeGroupList docTypeGroupList = Meldanix.Core.DocumentTypeGroup.GetDocumentTypeGroups(session.DataSourceName);
                Meldanix.Core.License.LicenseManager eformLicenseInfo = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);

                //Retrieve eForms (Unity V1.0)
                if (eformLicenseInfo.IsProductLicenseAccessible(session, ProductType.Unity))
                    {
                    var electronicForms = ElectronicForm.GetElectronicForms(session);
                    var currentDocTypes = new List<long>();
                    // Forms from the first licensed product are listed before the template forms
                    // below when both licenses are available.
                    foreach (ElectronicForm form in electronicForms)
                        {
                        long docTypeID = form.DocumentTypeID;

                        DocumentType doctype = DocumentType.FromID(session, docTypeID);

                        // Skips types marked not creatable as electronic forms, types the user
                        // cannot create, and types already listed. Only the first form per
                        // document type appears.
                        if (doctype.IsNotElectronicFormCreatable || !Meldanix.Core.User.GetDocumentTypePrivileges(session, DocumentPrivilege.CreateDocument, docTypeID) || currentDocTypes.Contains(docTypeID))
                            {
                            continue;
                            }

                        FormItemsModel.FormDetailsModel detailsModel = new FormItemsModel.FormDetailsModel();
                        detailsModel.DocumentTypeGroupId = doctype.DocumentTypeGroupID.ToString();
                        detailsModel.DocumentTypeId = docTypeID.ToString();
                        detailsModel.SystemName = form.Name;
                        detailsModel.Name = form.NameLocalized;
                        detailsModel.LargeImageId = DocumentTypeProperties.GetDocumentTypeProperties((IDocumentType)doctype).IconID.ToString();
                        detailsModel.SmallImageId = DocumentTypeProperties.GetDocumentTypeProperties((IDocumentType)doctype).BitmapID.ToString();
                        // Every entry from this source is reported as an HTML electronic form.
                        // Template entries get their type from GenerateFormTypeString.
                        detailsModel.Type = "EForm:Html";
                        string docTypeGroupName = string.Empty;

                        // A type whose group is not in the group list gets an empty group name
                        // instead of failing.
                        DocumentTypeGroup grp = docTypeGroupList.Find(dtg => dtg.ID == doctype.DocumentTypeGroupID);
                        if (grp != null)
                            {
                            docTypeGroupName = grp.NameLocalized;
                            }
                        detailsModel.DocTypeGroupName = docTypeGroupName;

                        formItemsModel.Items.Add(detailsModel);

                        // Recording the type after it is added makes the duplicate test above skip
                        // later forms of the same type.
                        currentDocTypes.Add(docTypeID);
                        }
                    }

                //Retrieve Forms Toolkit eForms (Unity 1.5+)
                if (eformLicenseInfo.IsProductLicenseAccessible(session, ProductType.FormsCapture))
                    {
                    // The second source is form templates. This loop has no creatable, privilege
                    // or duplicate check of its own and takes what GetAccessibleFormTemplates
                    // returns.
                    IUnityFormRepository formTemplateRepository = new FormTemplateRepository(session);
                    var formTemplates = formTemplateRepository.GetAccessibleFormTemplates();

                    foreach (var template in formTemplates)
                        {
                        var docTypeID = template.ObjectTypeID;

                        DocumentType doctype = DocumentType.FromID(session, docTypeID);

                        FormItemsModel.FormDetailsModel detailsModel = new FormItemsModel.FormDetailsModel();
                        detailsModel.DocumentTypeGroupId = doctype.DocumentTypeGroupID.ToString();
                        detailsModel.DocumentTypeId = docTypeID.ToString();
                        detailsModel.SystemName = template.Title;
                        detailsModel.Name = template.TitleLocalized;
                        detailsModel.LargeImageId = DocumentTypeProperties.GetDocumentTypeProperties((IDocumentType)doctype).IconID.ToString();
                        detailsModel.SmallImageId = DocumentTypeProperties.GetDocumentTypeProperties((IDocumentType)doctype).BitmapID.ToString();
                        detailsModel.FormTemplateId = template.ID.ToString();
                        // Unlike the first source, entries here also carry the template ID, so the
                        // client can tell templates of the same document type apart.
                        detailsModel.Type = UnityFormWebClientUtility.GenerateFormTypeString(template);

                        string docTypeGroupName = string.Empty;

                        DocumentTypeGroup grp = docTypeGroupList.Find(dtg => dtg.ID == doctype.DocumentTypeGroupID);
                        if (grp != null)
                            {
                            docTypeGroupName = grp.NameLocalized;
                            }
                        detailsModel.DocTypeGroupName = docTypeGroupName;

                        formItemsModel.Items.Add(detailsModel);
                        }
                    }
                }
            return formItemsModel;
            }

        /// <summary>
        /// Retrieves the autofilled page bytes for a form template from OnBase.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="formTemplate"></param>
        /// <param name="formType"></param>
        /// <param name="keysetId"></param>
        /// <param name="keysetInstanceId"></param>
        /// <param name="keysetDataInstanceId"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public EFormsTemplateModel RetrieveAutofilledPageBytesForFormTemplate(Platform platformType, Session session, Document formTemplate, DocumentType formType,
                                                        long keysetId, long keysetInstanceId, string keysetDataInstanceId, PostData postData, string imageProviderUrl, string formAction = "")
            {
            var provider = new DocumentDataProvider(session);
            var requestProps = new GetPageProperties();

            // The post-back action is only set on the Asp platform. Other platforms keep the
            // default.
            if (platformType == Platform.Asp)
                {
                requestProps.HtmlProperties.FormAction = formAction;
                }

            requestProps.TargetEFormDocumentType = formType;
            requestProps.HtmlProperties.PostData = postData;
            requestProps.HtmlProperties.ImageProvider = imageProviderUrl;

            //Set Keyset Properties
            string primaryValueWithMultipleAutofillResults = SetKeysetExpansionProperties(session, requestProps.KeysetExpansionProperties, keysetId, keysetInstanceId, keysetDataInstanceId, postData, formType);
            // A non-null value means several autofill rows match the posted primary value. It is
            // passed back in the model so the client can ask the user to choose.
            Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, "trace", $"Multiple Autofill result found: {primaryValueWithMultipleAutofillResults != null}");

            byte[] fileData;
            string docType;
            // Template content is read with the ViewRevisions and ViewVersions checks suspended,
            // so users without those privileges still get the latest revision's default rendition.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(
                new List<DocumentPrivilege> { DocumentPrivilege.ViewRevisions, DocumentPrivilege.ViewVersions }))
                {
                using (PageData pageData = provider.GetPage(formTemplate.DefaultRenditionOfLatestRevision, 0, requestProps))
                    {
                    // Retrieve the document
                    using (Stream fileStream = pageData.Stream)
                        {
                        fileData = new Byte[fileStream.Length];
                        fileStream.Read(fileData, 0, (int)fileStream.Length);
                        }
                    }
                }

            // The MIME type is read after the privilege override has been disposed, from the same
            // latest-revision default rendition.
            docType = formTemplate.DefaultRenditionOfLatestRevision.FileTypeXExtensionMimeType.MimeType;
            // TemplateId holds the form type ID and DocumentTypeId holds the template document's
            // ID.
            return new EFormsTemplateModel()
                {
                TemplateId = formType.ID.ToString(),
                DocumentTypeId = formTemplate.ID.ToString(),
                PrimaryValueWithMultipleAutofillResults = primaryValueWithMultipleAutofillResults,
                ContentType = docType,
                DocumentContent = Convert.ToBase64String(fileData)
                };
            }

        /// <summary>
        /// Removes keyword that has invalid keyset or value from post data
        /// </summary>
        /// <param name="session"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public bool HasInvalidKeywordsAndStripeIfAny(Session session, PostData postData)
            {
            // Strips invalid keywords from the post data and reports whether any were found. Only
            // the count decides the result.
            return PostDataUtility.FindInvalidKeywords(postData, new FormFillerContext(session), stripInvalidKeywords: true).Count > 0;
            }

        /// <summary>
        /// Gets an Autofilled EForm
        /// </summary>
        /// <param name="session"></param>
        /// <param name="postData"></param>
        /// <param name="doc"></param>
        /// <param name="keysetId"></param>
        /// <param name="keysetInstanceId"></param>
        /// <param name="isReadOnly"></param>
        /// <param name="isDisplayBadEformParsing"></param>
        /// <param name="forceReadOnly"></param>
        /// <returns></returns>
        public EFormsDocumentModel RetrieveAutofilledEFormDocument(Platform platformType, Session session, Document doc, long keysetId, long keysetInstanceId,
            long keysetDataInstanceId, PostData postData, bool isReadOnly, bool isDisplayBadEformParsing, bool forceReadOnly, string imageProviderUrl, string formAction = "")
            {
            // ViewDocument is required up front. Without it, the attempt is logged with the user's
            // name and a general Exception is thrown before any content is read.
            if (!User.GetDocumentTypePrivileges(session, DocumentPrivilege.ViewDocument, (IDocument)doc))
                {
                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, "error", "The User " + session.User.Name + " does not have view document privilege for the specified form.");
                throw new Exception("User does not have View Document privilege for the specified form.");
                }

            var provider = new DocumentDataProvider(session);
            string contenttype = string.Empty;
            // The content type is chosen in order: the rendering MIME type, then the page's
            // general content type, then the native content type.
            DocumentProperties docProperties = DocumentProperties.GetDocumentProperties(session, doc, DocumentProperties.QueryFlags.Document | DocumentProperties.QueryFlags.Rendering);
            contenttype = docProperties.RenderingInfo.MimeType;

            GetPageProperties requestProps = new GetPageProperties();

            if (platformType == Platform.Asp)
                {
                requestProps.HtmlProperties.FormAction = formAction;
                }

            // These request settings are applied before keyset expansion so that
            // SetKeysetExpansionProperties and GetPage see the same post data.
            requestProps.HtmlProperties.ImageProvider = imageProviderUrl;
            requestProps.HtmlProperties.InstitutionID = doc.Institution;
            requestProps.HtmlProperties.PostData = postData;

            //Set Keyset Properties
            string primaryValueWithMultipleAutofillResults = SetKeysetExpansionProperties(session, requestProps.KeysetExpansionProperties, keysetId, keysetInstanceId, keysetDataInstanceId.ToString(), postData, doc.DocumentType);
            // keysetDataInstanceId is passed as text, so the -1 default becomes "-1", which
            // SetKeysetExpansionProperties treats as no pinned instance.
            Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, "trace", $"Multiple Autofill result found: {primaryValueWithMultipleAutofillResults != null}");


            requestProps.HtmlProperties.IsDisplayBadEformParsing = isDisplayBadEformParsing;

            byte[] fileData;
            // forceReadOnly skips the privilege and lock checks entirely, so a forced request is
            // read-only even for an editor holding the lock.
            if (forceReadOnly)
                {
                requestProps.HtmlProperties.ReadOnlyHTML = true;
                }
            else
                {
                // Editable output needs EditDocument, the session's lock and isReadOnly false. If
                // any one fails, the HTML is read-only.
                var checkOnReadOnlyHtml = ReadOnlyHtml(session, doc);
                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, "trace", $"The requested document can{(checkOnReadOnlyHtml ? "not" : "")} be rendered as edit mode,based on user privilege and document lock.");
                if (checkOnReadOnlyHtml == true)
                    {
                    requestProps.HtmlProperties.ReadOnlyHTML = true;
                    }
                else if (isReadOnly == true)
                    {
                    requestProps.HtmlProperties.ReadOnlyHTML = true;
                    }
                else
                    {
                    requestProps.HtmlProperties.ReadOnlyHTML = false;
                    }
                }
            Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, "trace", $"The requested document is retrieved as {(requestProps.HtmlProperties.ReadOnlyHTML ? "read-only" : "writable")}");
            // Both privilege checks are suspended for the page read only. The ViewDocument check
            // above has already been made.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(
                    new List<DocumentPrivilege> { DocumentPrivilege.ViewRevisions, DocumentPrivilege.ViewVersions }))
                {
                using (PageData pageData = provider.GetPage(doc.DefaultRenditionOfLatestRevision, 0, requestProps))
                    {
                    // The page's content type is used only when the document properties gave no
                    // rendering MIME type.
                    if (string.IsNullOrEmpty(contenttype))
                        {
                        contenttype = pageData.GeneralProperties.ContentType;
                        }
                    // Retrieve the document
                    using (Stream fileStream = pageData.Stream)
                        {
                        fileData = new Byte[fileStream.Length];
                        fileStream.Read(fileData, 0, (int)fileStream.Length);
                        }
                    }
                }


            // The native content type is the last fallback, used only if neither earlier source
            // gave a value.
            if (string.IsNullOrEmpty(contenttype))
                {
                contenttype = docProperties.GeneralInfo.NativeContentType;
                }

            // ObtainedLock is queried again here, so it reflects the lock state at return time,
            // whatever the read-only choice was.
            return new EFormsDocumentModel()
                {
                DocumentTypeId = doc.DocumentType.ID.ToString(),
                DocumentId = doc.ID.ToString(),
                ContentType = contenttype,
                DocumentContent = Convert.ToBase64String(fileData),
                ReadOnly = requestProps.HtmlProperties.ReadOnlyHTML,
                ObtainedLock = new DocumentModule(session).UserSessionHasDocumentLocked(doc),
                PrimaryValueWithMultipleAutofillResults = primaryValueWithMultipleAutofillResults
                };
            }

        public Document SaveFormValues(Session session, PostData postdata, Document doc, long institutionID, string revisionComment = "")
            {
            // The page data built from the posted values is disposed when the using block ends,
            // after either storage path has finished.
            using (var pageData = Meldanix.Core.PostDataExtensions.CreatePageData(postdata, session.DataSourceName, doc))
                {
                var docType = doc.DocumentType;
                // One storage provider serves both paths. The document type's Revisable option
                // decides between a new revision and an overwrite.
                StorageProvider storProvider = new StorageProvider(session);

                // Revisable types keep history: saved values become a new revision of the same
                // document.
                if (docType.Options.Revisable)
                    {
                    Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, "trace", $"The document type #{docType.ID} is a revisable document type.");
                    // The new revision takes the file type of the latest revision's default
                    // rendition, which is read with the view checks suspended.
                    DocumentStorageProperties props = new DocumentStorageProperties();

                    using (IDisposable superUserPrivileges = session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.ViewRevisions, DocumentPrivilege.ViewVersions }))
                        {
                        props.SystemProperties.FileType = doc.DefaultRenditionOfLatestRevision.FileType;
                        }

                    props.DocumentProperties.Document = doc;
                    // A revision comment is set only when one is given. An empty comment leaves
                    // the property at its default.
                    if (StringUtils.IsNotNullOrEmpty(revisionComment))
                        {
                        props.DocumentProperties.Comment = revisionComment;
                        }

                    // The CreateRevision check is suspended only when the user already has
                    // CreateRevision on this document. Otherwise StoreRevision runs under normal
                    // checks.
                    IDisposable keysetRights = null;
                    try
                        {
                        if (User.GetDocumentTypePrivileges(session, DocumentPrivilege.CreateRevision, (IDocument)doc))
                            {
                            keysetRights = session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CreateRevision);
                            }
                        using (PageDataList pages = new PageDataList(pageData))
                            {
                            // The posted page is wrapped as a one-item list because StoreRevision
                            // takes a page list.
                            storProvider.StoreRevision(pages, props);
                            }
                        }
                    finally
                        {
                        // The privilege override is disposed in finally so it ends even when
                        // storing throws.
                        if (keysetRights != null)
                            {
                            keysetRights.Dispose();
                            }
                        }
                    }
                else
                    {
                    // Non-revisable types are overwritten in place. The file type again comes from
                    // the latest revision's default rendition.
                    DocumentStorageProperties props = new DocumentStorageProperties();
                    using (IDisposable superUserPrivileges = session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.ViewRevisions, DocumentPrivilege.ViewVersions }))
                        {
                        props.SystemProperties.FileType = doc.DefaultRenditionOfLatestRevision.FileType;
                        }

                    // The overwrite path also sets the document type, which the revision path
                    // leaves unset.
                    props.DocumentProperties.DocumentType = docType;
                    props.DocumentProperties.Document = doc;

                    IDisposable keysetRights = null;
                    try
                        {
                        // Same pattern as above with EditDocument: the override is taken only for
                        // users who already hold that privilege.
                        if (User.GetDocumentTypePrivileges(session, DocumentPrivilege.EditDocument, (IDocument)doc))
                            {
                            keysetRights = session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.EditDocument);
                            }
                        using (PageDataList pages = new PageDataList(pageData))
                            {
                            // Replaces the stored content of the existing document instead of
                            // adding a revision.
                            storProvider.StoreDocumentOverwrite(pages, props);
                            }
                        }
                    finally
                        {
                        if (keysetRights != null)
                            {
                            keysetRights.Dispose();
                            }
                        }
                    }
                }

            // Returns the same Document instance that was passed in. It is not reloaded after
            // storing.
            return doc;
            }
        }
    }
