/*
 * Gathers what a viewer needs for one page: the document, the requested page and whether the user
 * may modify it. WasLockAcquired is set from the modify right alone, and UserWithDocumentLock is
 * set to an empty string.
 */
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using static Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext;

namespace Meldanix.Disconnected.Core.Module
{
    public sealed class ViewerModule
    {
        private Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext Context { get; set; }

        public ViewerModule(Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext context)
        {
            this.Context = context;
        }
        
        public PageDataInformation GetPageData(long documentId, long pageId)
        {
            DocumentDataObject document = this.Context.GetByID<DocumentDataObject>(documentId);
            // Modify rights are checked against the document's type ID, not against the document
            // itself.
            bool hasModifyRights = PermissionHelper.HasTypePrivilege(typeof(DocumentPrivilege).FullName, DocumentPrivilege.DocModify.ToString(), document.DocumentTypeID);
            return new PageDataInformation
            {
                Document = document,
                Page = document.GetPage(pageId),
                WasLockAcquired = hasModifyRights,
                UserWithDocumentLock = string.Empty,
                HasModifyRights = hasModifyRights
            };
        }
    }

    /// <summary>
    /// Result of GetPageData; the internal setters mean that only code in this assembly fills it.
    /// </summary>
    public sealed class PageDataInformation
    {
        public DocumentDataObject Document { get; internal set; }

        public DocumentPageDataObject Page { get; internal set; }
        public bool WasLockAcquired { get; internal set; }

        public string UserWithDocumentLock { get; internal set; }

        public bool HasModifyRights { get; internal set; }
    }
}
