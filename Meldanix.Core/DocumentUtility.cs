/*
 * Static helpers for documents: replacing the keywords of one standard type, loading selected
 * keyword types for a keyword container, putting back security-masked keywords from an original
 * document, computing a user's document privileges, and choosing which rendition to show under
 * versioning security. Choosing a rendition takes two steps. GetRevisionWithVersioningSecurity
 * picks a revision and possibly a version and reports whether the version's rendition should win,
 * and GetRenditionWithVersioningSecurity then walks a chain of fallbacks. Reads that must not be
 * limited by the caller's own privileges are wrapped in privilege-override scopes held by using
 * blocks.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>Utility functions that operate on a Document.</summary>
    public static class DocumentUtility
    {
        /// <summary>Method used to update a specific keyword(s) of a given Keyword Type for a specific document instance
        /// for non-Standard/Non-Restricted Keyword Record keyword types.
        /// </summary>
        /// <param name='session'>The object containing the connection to the server this operation will occur on.</param>
        /// <param name='document'>The document to have its keywords updated.</param>
        /// <param name='keywordType'>The type of keyword that will be updated.</param>
        /// <param name='keywords'>The keywords that are to be updated. All existing keywords of the
        /// given type will be deleted and replaced with the keywords in this list.
        /// Keywords not of the given type will be silently ignored if included in the list.</param>
        /// <exception cref='ArgumentNullException'>One or more parameters is null.</exception>
        /// <exception cref='ArgumentException'>keywordType is not a valid keyword type on the document</exception>
        public static void UpdateKeywordsOfType(Session session, Document document, KeywordType keywordType, KeywordList keywords)
        {
            Guard.VerifyArgumentNotNull(document, "Document");
            Guard.VerifyArgumentNotNull(keywordType, "KeywordType");
            Guard.VerifyArgumentNotNull(keywords, "KeywordList");
            // A document with ID 0, or an incoming document with type ID 0, is rejected before any
            // data access.
            if (document.ID == 0 || (document.Status == DocumentStatus.Incoming && document.DocumentTypeID == 0))
            {
                throw new InvalidOperationException("Invalid document state.  Document is either unarchived or does not have an associated document type.");
            }
            IKeywordRecordType keywordRecordType;
            // A keyword type that belongs to a keyword record type with an ID above 0 is refused;
            // only types with no such record type, or one with ID 0, go on as standard types.
            if (KeywordRecordType.GetKeywordRecordTypeForKeywordType(document.DocumentType, keywordType, out keywordRecordType) && keywordRecordType.ID > 0)
            {
                throw new InvalidOperationException(string.Format("KeywordType ({0}) is not a standard keyword type on Document Type ({1})", keywordType.ID, document.DocumentTypeID));
            }

            // Keywords of other types are dropped here; an empty list is still passed to
            // UpdateKeywordsOfType.
            keywords = keywords.GetKeywordsOfType(keywordType);

            KeywordDataAccess dataAccess = new KeywordDataAccess(session);
            dataAccess.UpdateKeywordsOfType(document.ID, keywordType, keywords);
        }

        internal static KeywordList GetKeywordsOfTypeForContainer(Session session, IKeywordContainer container, HashSet<KeywordType> keywordTypes)
        {
            // First pass: collects each of the container's keyword record types that holds at
            // least one requested keyword type; the inner break stops at the first match, since
            // one match is enough to include the record type.
            HashSet<KeywordRecordType> keyRecordTypes = new HashSet<KeywordRecordType>();
            IKeywordTypeContainer ktContainer = container.KeywordTypeContainer;
            foreach (KeywordRecordType kwRecType in ktContainer.KeywordRecordTypes)
            {
                foreach (KeywordType ktype in keywordTypes)
                {
                    if (kwRecType.KeywordTypes.Find(ktype.ID) != null)
                    {
                        keyRecordTypes.Add(kwRecType);
                        break;
                    }
                }
            }

            KeywordList list = new KeywordList();
            KeywordDataAccess dataAccess = new KeywordDataAccess(session);
            // One sustained connection serves all the loads below.
            using (dataAccess.ObtainSustainedConnection())
            {
                foreach (KeywordRecordType keyRecType in keyRecordTypes)
                {
                    switch (keyRecType.Type)
                    {
                        // Standard and restricted record types are loaded as whole records, and
                        // only keywords of requested types are kept; for example, a record holding
                        // types A, B and C, when A and C were asked for, adds only its A and C
                        // keywords.
                        case KeywordStorageType.StandardType:
                        case KeywordStorageType.RestrictedType:
                            KeywordRecordList krList = dataAccess.LoadKeywordRecord(keyRecType, ktContainer.KeywordQueryType, container.ID);
                            if (krList.Count > 0)
                            {
                                foreach (KeywordRecord kr in krList)
                                {
                                    foreach (Keyword kw in kr.Keywords)
                                    {
                                        if (keywordTypes.Contains(kw.KeywordType))
                                            list.Add(kw);
                                    }
                                }
                            }
                            break;
                        // Non-standard types are loaded one keyword type at a time, and only for
                        // requested types; storage types the switch does not name add nothing.
                        case KeywordStorageType.NonStandardType:
                            foreach (KeywordType keyType in keyRecType.KeywordTypes)
                            {
                                if (keywordTypes.Contains(keyType))
                                    list.AddRange(dataAccess.LoadStandardKeywordByType(keyType, ktContainer.KeywordQueryType, container.ID));
                            }
                            break;
                    }
                }
            }
            return list;
        }

        public static KeywordRecordList CopyRestrictedSecurityMaskedKeywordsFromSource(Session session, Document originalDocument, KeywordRecordList currentKeywordRecordsList)
        {
            // A null list is returned unchanged; otherwise the changes are made on a clone of the
            // list.
            if (currentKeywordRecordsList != null)
            {
                KeywordRecordList result = (KeywordRecordList)currentKeywordRecordsList.Clone();

                for (int krCounter = 0; krCounter < currentKeywordRecordsList.Count; krCounter++)
                {
                    KeywordRecord currentKR = currentKeywordRecordsList[krCounter];
                    // Tracks the masked types already handled in this record, so each type is
                    // replaced once per record even when several keywords share it.
                    HashSet<KeywordType> encountered = new HashSet<KeywordType>();
                    foreach (Keyword kw in currentKR.Keywords)
                    {
                        // A user who may access encrypted keywords has a type replaced only when
                        // its masked rendering shows the mask character; for other users, every
                        // security-masked type is replaced.
                        if (session.PrivilegeProvider.CanAccessEncryptedKeywords())
                        {
                            if (!kw.GetLocalizedString(ForceSecurityMask.EnforceMasking).Contains(kw.KeywordType.SecurityMaskCharacter.ToString()))
                                continue;
                        }
                        if (!encountered.Contains(kw.KeywordType) && kw.KeywordType.IsSecurityMasked)
                        {
                            // The clone's keywords of this type are removed from the record at the
                            // same index, and then every keyword of that type from the original
                            // document's keyword records is added to it.
                            foreach (Keyword kw2 in result.Keywords.GetKeywordsOfType(kw.KeywordType))
                            {
                                result[krCounter].RemoveKeyword(kw2);
                            }

                            foreach (Keyword kw2 in originalDocument.KeywordRecords.Keywords.GetKeywordsOfType(kw.KeywordType))
                            {
                                result[krCounter].AddKeyword(kw2);
                            }
                            encountered.Add(kw.KeywordType);
                        }
                    }
                }
                return result;
            }
            return currentKeywordRecordsList;
        }

        public static DocumentPrivilege GetDocumentPrivileges(Session session, IDocument document)
        {
            // A document with ID 0 gets None without any lookup.
            if (document.ID == 0)
                return DocumentPrivilege.None;
            DocumentPrivilege privs = DocumentPrivilege.None;
            // Privileges come from the document type when the session's type list contains it;
            // otherwise the user group's overridable privileges apply only if Delete is overridden
            // for this document, and None in all other cases.
            DocumentType docType = DocumentType.GetDocumentTypes(session).Find(document.DocumentType.ID);
            if (docType != null)
                privs = docType.GetDocumentTypePrivileges(session);
            else if (session.Security.IsDocumentPrivilegeOverridden(document.ID, DocumentPrivilege.Delete))
                privs = User.GetOverridableDocumentPrivilegesForUserGroup(session);
            else
                privs = DocumentPrivilege.None;

            return privs;
        }

        public static Rendition GetRenditionWithVersioningSecurity(Session session, Document document, long revisionID, long renditionID)
        {
            // Runs with security checks switched on.
            return GetRenditionWithVersioningSecurity(session, document, revisionID, renditionID, true);
        }

        private static bool GetRevisionWithVersioningSecurity(Session session, Document document, long revisionID, bool securityCheck, out Revision revision, out Version version)
        {
            bool returnVersionRendition = false;
            // The latest revision is read under an AccessAllRevisionsAndPages override as the
            // starting point, so the caller's own privilege for that does not limit the read.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AccessAllRevisionsAndPages))
            {
                revision = document.LatestRevision;
            }

            version = null;

            if (securityCheck)
            {
                bool hasAccessToOriginalPagesPrivilege = User.GetDocumentTypePrivileges(session, DocumentPrivilege.ViewPages, document.DocumentTypeID);
                bool isRevisable = document.DocumentType.Options.Revisable;
                bool allowsVersioning = document.DocumentType.Options.AllowVersioning;
                bool hasAccessToAllRevisionsAndPagesPrivilege = User.GetDocumentTypePrivileges(session, DocumentPrivilege.AccessAllRevisionsAndPages, document.DocumentTypeID);
                bool hasVersions = document.HighestVersion > 0;
                // When the type is not revisable, does not allow versioning, or the user may
                // access all revisions, the latest revision is kept and no version is chosen.
                if ((!isRevisable || !allowsVersioning) || hasAccessToAllRevisionsAndPagesPrivilege)
                {
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AccessAllRevisionsAndPages))
                    {
                        revision = document.LatestRevision;
                    }
                }
                else if (hasAccessToOriginalPagesPrivilege && hasVersions)
                {
                    // The index is HighestVersion - 1, so HighestVersion 3 selects Versions[2];
                    // when neither branch matches, revision stays the latest one read above and
                    // version stays null.
                    version = document.Versions[(int)document.HighestVersion - 1];
                    returnVersionRendition = true;
                }
            }

            // An explicit revision ID overrides the versioning choice: the matching revision is
            // used, or the current one if none matches, and the flag is cleared while version
            // keeps any value set above.
            if (revisionID > -1)
            {
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AccessAllRevisionsAndPages))
                {
                    revision = document.Revisions.Find(r => r.ID == revisionID) ?? revision;
                }
                returnVersionRendition = false;
            }

            // When there is no revision, a document destroyed by records management or retention
            // falls back to its first revision; otherwise revision stays null.
            if (revision == null)
            {
                if (document.IsDestroyedByRecordsManagement || document.IsDestroyedByDocumentRetention)
                {
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AccessAllRevisionsAndPages))
                    {
                        revision = document.Revisions[0];
                    }
                    returnVersionRendition = false;
                }
            }
            return returnVersionRendition;
        }

        public static Rendition GetRenditionWithVersioningSecurity(Session session, Document document, long revisionID, long renditionID, bool securityCheck)
        {
            Revision revision;
            Version version;
            // Fallback order is: the version's rendition when flagged and its ID equals
            // renditionID; the rendition with renditionID in the chosen revision; the version's
            // rendition; the revision's default; and last, the document's latest default rendition
            // under overrides.
            bool returnVersionRendition = GetRevisionWithVersioningSecurity(session, document, revisionID, securityCheck, out revision, out version);

            Rendition rendition = null;
            if (returnVersionRendition && version.Rendition.ID == renditionID)
            {
                rendition = version.Rendition;
            }
            else if (renditionID > -1)
            {
                rendition = revision.Renditions.Find(renditionID);
            }

            // Example: flag true, renditionID -1 and a version rendition with another ID skip both
            // branches above, so the version's rendition is taken here; this also happens after an
            // explicit revision ID cleared the flag, since version is still set.
            if (rendition == null && version != null)
            {
                rendition = version.Rendition;
            }

            if (rendition == null && revision != null)
            {
                rendition = revision.DefaultRendition;
            }

            if (rendition == null)
            {
                // The last fallback reads the latest revision's default rendition with both
                // AccessAllRevisionsAndPages and ViewPages overridden.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.AccessAllRevisionsAndPages, DocumentPrivilege.ViewPages }))
                {
                    rendition = document.DefaultRenditionOfLatestRevision;
                }
            }

            return rendition;
        }
    }
}
