using Meldanix.Common;
using Meldanix.Core.Collaboration.Data;
using Meldanix.Core.Collaboration.KnowledgeTransfer;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Class to maintain collaboration globals in memory
    /// </summary>
    public static class CollaborationGlobals
    {
        /// <summary>
        /// Gets ReadingGroupList list from memory.  If it is not set, then the ReadingGroupList list is retrieved from the data source
        /// </summary>
        public static ReadingGroupList GetReadingGroups(string datasourceName)
        {
            // Each data source has its own cache, so lists from different data sources never mix.
            ServerCache cache = Globals.GetCache(datasourceName);
            // The loader delegate runs only when the key is absent from that data source's cache.
            // Later calls return the cached list until the cache entry goes away, so a change in
            // the data source is not seen before then.
            cache.TryAddItem(
                CacheKey.ReadingGroupList,
                () => new KnowledgeTransfer.DataAccess(datasourceName).GetReadingGroups(),
                out ReadingGroupList readingGroups);
            return readingGroups;
        }

        /// <summary>
        /// Gets AdminUserList list from memory.  If it is not set, then the AdminUserList list is retrieved from the data source
        /// </summary>
        public static AdminUserList GetAdminUsers(string datasourceName)
        {
            ServerCache cache = Globals.GetCache(datasourceName);
            cache.TryAddItem(
                CacheKey.AdminUserList,
                () => new KnowledgeTransfer.DataAccess(datasourceName).GetAdminUsers(),
                out AdminUserList adminUsers);
            return adminUsers;
        }

        /// <summary>
        /// Gets DocumentTypeList list from memory.  If it is not set, then the DocumentTypeList list is retrieved from the data source
        /// </summary>
        public static KnowledgeTransfer.DocumentTypeList GetDocumentTypes(string datasourceName)
        {
            ServerCache cache = Globals.GetCache(datasourceName);
            cache.TryAddItem(
                CacheKey.KnowledgeTransferDocTypeList,
                () => new KnowledgeTransfer.DataAccess(datasourceName).GetDocumentTypes(),
                out KnowledgeTransfer.DocumentTypeList documentTypes);
            return documentTypes;
        }

        /// <summary>
        /// Gets OBUserGroupMembershipList list from memory.  If it is not set, then the OBUserGroupMembershipList list is retrieved from the data source
        /// </summary>
        public static OBUserGroupMembershipList GetOBUserGroupMemberships(string datasourceName)
        {
            ServerCache cache = Globals.GetCache(datasourceName);
            cache.TryAddItem(
                CacheKey.OBUserGroupMembershipList,
                () => new KnowledgeTransfer.DataAccess(datasourceName).GetOBUserGroupMemberships(),
                out OBUserGroupMembershipList obusergroupmemberships);
            return obusergroupmemberships;
        }

        /// <summary>
        /// Gets the WorkspaceAttributeList list from memory.  If it is not set, then the WorkspaceAttributeList list is retrieved from the data source
        /// </summary>
        public static WorkspaceAttributeList GetWorkspaceAttributes(string datasourceName)
        {
            ServerCache cache = Globals.GetCache(datasourceName);
            cache.TryAddItem(
                CacheKey.WorkspaceAttributeList,
                () => new Data.DataAccess(datasourceName).GetWorkspaceAttributes(),
                out WorkspaceAttributeList attributes);
            return attributes;
        }

        /// <summary>
        /// Gets the WorkspaceTemplateList list from memory.  If it is not set, then the WorkspaceTemplateList list is retrieved from the data source
        /// </summary>
        public static WorkspaceTemplateList GetWorkspaceTemplates(string datasourceName)
        {
            ServerCache cache = Globals.GetCache(datasourceName);
            cache.TryAddItem(
                CacheKey.WorkspaceTemplateList,
                () => new Data.DataAccess(datasourceName).GetWorkspaceTemplates(),
                out WorkspaceTemplateList workspaceTemplates);
            return workspaceTemplates;
        }

        /// <summary>
        /// Copies discussion threads from one document to another
        /// </summary>
        public static void CopyDiscussionThreads(Session session, long sourceDocumentID, long targetDocumentID) 
        {
            // Both documents are looked up before any copying, so a missing ID fails without any
            // threads being written. The source is checked first, so when both are missing the
            // error names the source ID.
            Guard.VerifyArgumentNotNull(session);
            if (Document.FromID(session, sourceDocumentID) == null)
            {
                throw new DocumentNotFoundException("A document with ID " + sourceDocumentID + " could not be found");
            }

            if (Document.FromID(session, targetDocumentID) == null)
            {
                throw new DocumentNotFoundException("A document with ID " + targetDocumentID + " could not be found");
            }

            // Uses the session's data source, so both documents must belong to that data source.
            var dataAccess = new Data.DataAccess(session.DataSourceName);
            dataAccess.CopyDiscussionThreads(sourceDocumentID, targetDocumentID);
        }
    }
}
