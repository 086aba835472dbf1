/*
 * Handles document-changed and document-deleted notifications. Each hook first resolves a session
 * from the given ID. It then updates or removes content records through ContentSourceDataAccess.
 * getSession overwrites the shared _session field, so each hook works with whatever session its
 * own getSession call just stored.
 */
using Meldanix.Applications.Sharepoint.SearchAdapter.Data;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    public class CoreHooks
    {
        /// <summary>
        /// Set by getSession at the start of each hook and read right after. Nothing clears it
        /// between calls.
        /// </summary>
        private Core.Session _session = null;

        public CoreHooks()
        {

        }

        public void DoOnDocumentChanged(string sessionID, int docID)
        {
            getSession(sessionID);
            ContentSourceDataAccess csda = new ContentSourceDataAccess(_session);
            // Fetches every last-modified record tied to this document. The loop marks each one as
            // changed, passing false for the deleted flag.
            ContentLastModifiedList contentLastModifiedList = csda.GetContentLastModifiedList(docID, (long)OBContentType.Document);
            for (int i = 0; i < contentLastModifiedList.Count; i++)
                csda.UpdateChangedContentLastModified(contentLastModifiedList[i], false);
        }

        public void DoOnDocumentDeleted(string sessionID, int docID)
        {
            getSession(sessionID);
            if (_session != null)
            {
                ContentSourceDataAccess csda = new ContentSourceDataAccess(_session);
                Content content = csda.GetContent(docID, (long)OBContentType.Document, true);
                // A null content or a content ID of 0 means nothing is stored for this document,
                // so the hook does nothing.
                if (content != null && content.ID != 0)
                {
                    // The last-modified record is read and flagged as deleted before
                    // DeleteContentLastModifiedTree removes that tree. Both removals use IDs read
                    // from content beforehand.
                    ContentLastModified cLM = csda.GetContentLastModified(content.LastModifiedID);
                    csda.UpdateChangedContentLastModified(cLM, true);
                    csda.DeleteContent(content.ID);
                    csda.DeleteContentLastModifiedTree(content.LastModifiedID);
                }
            }
        }

        private void getSession(string sessionID)
        {
            Meldanix.Services.AppServices svcObject = new Meldanix.Services.AppServices();
            _session = svcObject.GetSession(sessionID);
        }
    }
}
