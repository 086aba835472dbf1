/*
 * Turns document events into rows in the FileNet change-tracking tables, but only for documents
 * that have at least one page stored on a FileNet platter. The handler returned by
 * GetDocumentEventHandler picks one On* method from the event type and flags. Each On* method
 * first runs the platter check and then hands the document ID, and sometimes its first page's
 * storage location, to a new FileNetDocumentListenerData, which records or refreshes the matching
 * row. Events for documents not on a FileNet platter, including every ExternalDocument, leave the
 * tables untouched.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.PlatterManagement;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.ExternalListener
{
    /// <summary>
    ///  This class provides the functionality to monitor filenet content and to
    ///  populate the DELETED_/NEW_DOCUMENTS and DELETED/NEW_DOCUMENT_FILES tables
    ///  as appropriate.
    /// </summary>
    class FileNetDocumentListener : IDocumentListener
    {
        /// <summary>
        /// Hands out the static dispatcher as the delegate, so the listener keeps no per-instance
        /// state.
        /// </summary>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            return DocumentEventHandler;
        }

        #region DocumentEventHandler

        public static void DocumentEventHandler(Session session, Document document,
            EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags,
            EventManager.DocumentEventProperties properties)
        {
            // Event types other than archive, update and purge fall through the switch and are
            // ignored.
            switch (eventType)
            {
                case EventManager.DocumentEventType.ArchiveDocument:
                    OnNewDocument(session, document, properties);
                    break;
                case EventManager.DocumentEventType.UpdateDocument:
                    // The flags are tested in a fixed priority order and only the first match is
                    // handled. For example, an update flagged with both NewRevision and Keywords
                    // goes only to OnNewDocument, so no keyword row is written. An update with
                    // none of the four flags is recorded as a plain document update.
                    if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.NewRendition))
                    {
                        OnUpdateDocument(session, document, properties);
                    }
                    else if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.NewRevision))
                    {
                        OnNewDocument(session, document, properties);
                    }
                    else if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.PagesModified))
                    {
                        OnPagesModified(session, document, properties);
                    }
                    else if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.Keywords))
                    {
                        OnUpdateKeywords(session, document, properties);
                    }
                    else
                    {
                        OnUpdateDocument(session, document, properties);
                    }

                    break;
                case EventManager.DocumentEventType.PurgeDocument:
                    OnPurgeDocument(session, document, properties);
                    break;
            }
        }

        /// <summary>
        /// Records the location of the first page of the default rendition of the latest revision,
        /// plus a document update, once the platter check has passed.
        /// </summary>
        private static void OnPagesModified(Session session, Document document,
            EventManager.DocumentEventProperties docEventProperties)
        {
            if (isDocumentOnFileNetPlatter(session, document))
            {
                DocumentPage page;
                // The privilege override is disposed at the end of the using block, so the page
                // must be read inside it; only the page's location values are used after the block
                // ends.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                    { DocumentPrivilege.OverrideImportable, DocumentPrivilege.OverrideRename }))
                {
                    // A document with no pages in that rendition has no location to record, so
                    // nothing is written, not even the document update.
                    if (document.DefaultRenditionOfLatestRevision.Pages.Count == 0) return;
                    page = document.DefaultRenditionOfLatestRevision.Pages[0];
                }

                var filenetDL = new FileNetDocumentListenerData(session.DataSourceName);
                filenetDL.HandlePagesModified(document.ID, page.DiskgroupID, page.LogicalPlatterID, page.RelativePath);
            }
        }

        public static void OnUpdateDocument(Session session, Document document,
            EventManager.DocumentEventProperties docEventProperties)
        {
            if (isDocumentOnFileNetPlatter(session, document))
            {
                var filenetDL = new FileNetDocumentListenerData(session.DataSourceName);
                filenetDL.UpdateDocument(document.ID);
            }
        }


        public static void OnNewDocument(Session session, Document document,
            EventManager.DocumentEventProperties docEventProperties)
        {
            if (isDocumentOnFileNetPlatter(session, document))
            {
                var filenetDL = new FileNetDocumentListenerData(session.DataSourceName);
                // MaximumRevisionID is passed so the data layer can keep the lowest revision seen
                // for a pending new-document row.
                filenetDL.NewDocument(document.ID, document.MaximumRevisionID);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one checks for pages before checking the platter, and
        /// both checks run inside the override scope. The first page's location is what the data
        /// layer matches against its path alias table.
        /// </summary>
        public static void OnPurgeDocument(Session session, Document document,
            EventManager.DocumentEventProperties docEventProperties)
        {
            //get the display first page filenet path..
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                { DocumentPrivilege.OverrideImportable, DocumentPrivilege.OverrideRename }))
            {
                if (document.DefaultRenditionOfLatestRevision.Pages.Count == 0) return;
                if (isDocumentOnFileNetPlatter(session, document))
                {
                    DocumentPage firstPage = null;
                    firstPage = document.DefaultRenditionOfLatestRevision.Pages[0];

                    var filenetDL = new FileNetDocumentListenerData(session.DataSourceName);
                    filenetDL.DeleteDocument(document.ID, firstPage.DiskgroupID, firstPage.LogicalPlatterID,
                        firstPage.RelativePath);
                }
            }
        }

        public static void OnUpdateKeywords(Session session, Document document,
            EventManager.DocumentEventProperties docEventProperties)
        {
            if (isDocumentOnFileNetPlatter(session, document))
            {
                var filenetDL = new FileNetDocumentListenerData(session.DataSourceName);
                filenetDL.UpdateKeywords(document.ID);
            }
        }

        #endregion

        #region helpers

        /// <summary>
        /// The scan stops at the first page that both uses a physical file and sits on a FileNet
        /// platter. Pages without a physical file never count, so a document whose pages are all
        /// non-physical returns false.
        /// </summary>
        private static bool isDocumentOnFileNetPlatter(Session session, Document document)
        {
            // External documents return false before any FileNet component is fetched or any
            // revision is walked.
            if (document is ExternalDocument)
                return false;

            IFileNet filenetcomp = Factory.GetFileNet(session);

            //walk through all of the pages..
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.OverrideImportable))
            {
                // Every revision and rendition is checked, not just the latest, so a document with
                // only an older revision on a FileNet platter still qualifies.
                foreach (Revision rev in document.Revisions)
                {
                    foreach (Rendition rend in rev.Renditions)
                    {
                        foreach (DocumentPage page in rend.Pages)
                        {
                            if (page.FileType.UsesPhysicalFile &&
                                filenetcomp.ContainsFileNetPlatter(page.DiskgroupID, page.LogicalPlatterID))
                            {
                                return true;
                            }
                        }
                    }
                }
            }


            return false;
        }

        #endregion
    }
}
