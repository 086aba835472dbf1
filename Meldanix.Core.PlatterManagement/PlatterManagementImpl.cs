/*
 * Carries out the platter management interface for one session by asking Factory, on each call,
 * for the matching adapter (archival, commit, promote, retrieval, delete or temp cache) and
 * passing the arguments straight through. No adapter or other state is kept here besides the
 * session, so every call uses whatever Factory returns for that session at that time.
 */
using System.IO;
using System.Text;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement
{
    /// <summary>
    /// All platter management operations of one session, each handed to the core adapter that
    /// serves it (archival, commit, promote, retrieval, delete, temp cache).
    /// </summary>
    internal class PlatterManagementImpl : IPlatterManagement
    {
        private readonly Session _session;

        internal PlatterManagementImpl(Session session)
        {
            _session = session;
        }

        public StorageRef CopyPageToDiskgroup(long diskgroupId, PageData pageData, FileType fileType, Encoding explicitEncoding)
        {
            // The return type resolves to the core StorageRef of this namespace, the wrapper over
            // the platter management reference.
            return Factory.GetArchival(_session).CopyPageToDiskgroup(diskgroupId, pageData, fileType, explicitEncoding);
        }

        public void CommitRendition(Rendition rendition)
        {
            Factory.GetCommit(_session).CommitRendition(rendition);
        }

        public void CommitDocument(Document document)
        {
            Factory.GetCommit(_session).CommitDocument(document);
        }

        public void CommitPage(DocumentPage page)
        {
            Factory.GetCommit(_session).CommitPage(page);
        }

        public void PromoteDiskgroup(long diskgroupId)
        {
            Factory.GetPromote(_session).PromoteDiskgroup(diskgroupId);
        }

        public Url ResolveUrl(DocumentPage page)
        {
            return Factory.GetRetrieval(_session).ResolveUrl(page);
        }

        public Stream GetStream(DocumentPage page)
        {
            // The returned stream belongs to the caller; FileUtilities.GetChecksum disposes the
            // one it gets from retrieval.
            return Factory.GetRetrieval(_session).GetStream(page);
        }

        public Stream GetFileStream(DocumentPage page)
        {
            return Factory.GetRetrieval(_session).GetFileStream(page);
        }

        public Stream GetDocStream(DocumentPage page)
        {
            return Factory.GetRetrieval(_session).GetDocStream(page);
        }

        public void DeletePageFromAllPlatters(DocumentPage page, bool bSecure = false)
        {
            // bSecure defaults to false and is forwarded unchanged to the delete adapter.
            Factory.GetDelete(_session).DeletePageFromAllPlatters(page, bSecure);
        }

        public Stream OpenTempCacheFile(long tempCacheNum, long keyIdentifier, string fullFilePath, bool forWriting, bool encrypted)
        {
            return Factory.GetTempCache(_session).OpenFile(tempCacheNum, keyIdentifier, fullFilePath, forWriting, encrypted);
        }
    }
}
