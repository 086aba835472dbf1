using System;
using Meldanix.Core;
using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Document Listener.
    /// </summary>
    internal class DocumentListener : IDocumentListener
    {
        /// <summary>
        /// Get the Document Event Handler
        /// </summary>
        /// <returns>Document Event Handler</returns>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            return DocumentEventHandler;
        }

        /// <summary>
        /// Document Event Handler
        /// </summary>
        /// <param name="session">The running session.</param>
        /// <param name="document">The target Document</param>
        /// <param name="eventType">The doc event type that occurred</param>
        /// <param name="flags">Flags for the document event</param>
        /// <param name="properties">Event Properties</param>
        public static void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            // Only store, import, modify and delete events touch the tracking records; any other
            // event type falls through and leaves them unchanged.
            switch (eventType)
            {
                case EventManager.DocumentEventType.DocumentStore:
                case EventManager.DocumentEventType.DocumentImport:
                    DoOnNewDocument(session, document);
                    break;
                case EventManager.DocumentEventType.DocumentModify:
                    EventManager.DocumentEventFlags modifyFlags =
                        EventManager.DocumentEventFlags.DocReindex |
                        EventManager.DocumentEventFlags.DocIndex |
                        EventManager.DocumentEventFlags.IndexAttributes |
                        EventManager.DocumentEventFlags.IndexPages |
                        EventManager.DocumentEventFlags.IndexNotes;
                    //only operate when at least one indexing flag is set.
                    if ((flags & modifyFlags) != 0) 
                    {
                        // Convert.ToInt64 turns a null previous type into 0, so a modify event
                        // without a previous type never triggers the reindex branch.
                        long originalDocTypeID = Convert.ToInt64(properties.PreviousDocumentTypeID);
                        // The reindex step runs first so records left under the old type's tree
                        // are pruned before the remaining records are marked changed.
                        if (originalDocTypeID > 0 && originalDocTypeID != document.DocumentTypeID)
                        {
                            DoOnDocumentReindex(session, document.ID);
                        }
                        // Runs whenever an indexing flag is set, whether or not the document type
                        // changed.
                        DoOnDocumentChanged(session, document.ID);
                    } 
                    break;
                case EventManager.DocumentEventType.DocumentDelete:
                    DoOnDocumentDeleted(session, document.ID);
                    break;
            }
        }

        /// <summary>
        /// A new document has no record of its own yet, so the records tracking its document type
        /// are marked changed instead, letting the crawler find it through that type.
        /// </summary>
        private static void DoOnNewDocument(Session session, Document doc)
        {
            ContentSourceDataAccess da = new ContentSourceDataAccess(session);
            ContentLastModifiedList docList = da.GetContentLastModifiedList(doc.DocumentTypeID, (long)OBContentType.DocumentType);

            for (int x = 0; x < docList.Count; x++)
            {
                // Each record is marked changed before its parent is updated, and the same pair of
                // calls is repeated for every record in the list.
                da.UpdateChangedContentLastModified(docList[x], false);
                da.UpdateContentLastModifiedParent(docList[x]);
            }
        }

        private static void DoOnDocumentChanged(Session session, long docID)
        {
            ContentSourceDataAccess da = new ContentSourceDataAccess(session);
            //get all documents that reference the given document (the given document can be there by itself)
            ContentLastModifiedList docList = da.GetContentLastModifiedList(docID, (long)OBContentType.Document);
            for (int x = 0; x < docList.Count; x++)
            {
                da.UpdateChangedContentLastModified(docList[x], false);
                da.UpdateContentLastModifiedParent(docList[x]);
            }
        }

        /// <summary>
        /// Removes a document's records that hang under a document type or type group tree, since
        /// after a type change those trees no longer hold the document.
        /// </summary>
        private static void DoOnDocumentReindex(Session session, long docID)
        {
            ContentSourceDataAccess da = new ContentSourceDataAccess(session);
            //get all documents that reference the given document (the given document can be there by itself)
            ContentLastModifiedList docList = da.GetContentLastModifiedList(docID, (long)OBContentType.Document);
            for (int x = 0; x < docList.Count; x++)
            {
                //make sure we don't reference a DisplayableObject (parent lastmodified column is populated when OBContentType is a Document)
                ContentLastModified record = docList[x]; //this should be the document record
                // A zero parent ID means the record has no parent, so there is no tree to check.
                if (record.ParentLastModID != 0)
                {
                    ContentLastModified topLevelContentLastModified = GetTopLevelContentLastModified(da, record);
                    if (topLevelContentLastModified != null && ((topLevelContentLastModified.ObjectType == OBContentType.DocumentTypeGroup) || (topLevelContentLastModified.ObjectType == OBContentType.DocumentType)))
                    {
                        // The record is deleted during the loop, but the list was already fetched,
                        // so the loop still runs over every entry it started with.
                        da.Delete(record);
                    }
                }
            }
        }

        /// <summary>
        /// Follows ParentLastModID up until a record has no positive parent ID and returns that
        /// record. The result is null if a parent lookup finds nothing, and the caller checks for
        /// null before reading its ObjectType.
        /// </summary>
        private static ContentLastModified GetTopLevelContentLastModified(ContentSourceDataAccess da, ContentLastModified documentRecord)
        {
            ContentLastModified displayableObjectRecord = da.GetContentLastModified(documentRecord.ParentLastModID);
            if (displayableObjectRecord != null && displayableObjectRecord.ParentLastModID > 0)
            {
                displayableObjectRecord = GetTopLevelContentLastModified(da, displayableObjectRecord);
            }
            return displayableObjectRecord;
        }

        private static void DoOnDocumentDeleted(Session session, long docID)
        {
            ContentSourceDataAccess da = new ContentSourceDataAccess(session);

            //get all the content associated with the given document
            ContentList contentList = da.GetContentList(docID, (long)OBContentType.Document, false);
            for (int x = 0; x < contentList.Count; x++)
            {
                // Each content entry is looked up again by ID; entries that return null or an ID
                // of 0 are skipped, not deleted.
                Content c = da.GetContent(contentList[x].ID);
                if (c != null && c.ID != 0)
                {
                    da.DeleteContent(c.ID);
                }
            }

            // now delete the main record
            da.DeleteContentLastModifiedTree(docID, (long)OBContentType.Document);
        }
    }
}
