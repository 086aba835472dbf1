/*
 * Reacts to document events by finding the affected rendition. For delete and purge it marks every
 * cached copy of the document as removed; for other events it queues the rendition to the matching
 * gateways.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Gateway
{
    internal class GatewayListener : IDocumentListener
    {
        #region IDocumentListener Members

        public DocumentEventHandler GetDocumentEventHandler()
        {
            return new DocumentEventHandler(EventHandler);
        }

        #endregion

        private static void EventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            GatewayRulesEngine engine = new GatewayRulesEngine();
            long revisionid = 0;
            long renditionid = 0;
            // Privilege checks on the document type are lifted only inside this block. This lets
            // the latest revision's default rendition be read whatever the user's rights, and that
            // rendition serves as the fallback target.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.DocumentType_ReadDocuments_DocumentType, DocumentPrivilege.DocumentType_ModifyDocuments }))
            {
                revisionid = document.DefaultRenditionOfLatestRevision.RevisionID;
                renditionid = document.DefaultRenditionOfLatestRevision.ID;
            }

            long? genericRevisionID = null;
            long? genericRenditionID = null;

            if (properties != null)
            {
                // Event properties, when present, override the fallback. The rendition item's
                // number wins over the revision item's, and if both are null the default stays.
                // For example, RenditionItemDocRevNum null and RevisionItemDocRevNum 5 give
                // revisionid 5.
                genericRevisionID = properties.RenditionItemDocRevNum;
                genericRevisionID = (genericRevisionID == null) ? properties.RevisionItemDocRevNum : genericRevisionID;
                revisionid = genericRevisionID == null ? revisionid : (long)genericRevisionID.Value;

                genericRenditionID = properties.RenditionItemFileTypeNum;
                genericRenditionID = (genericRenditionID == null) ? properties.RevisionItemFileTypeNum : genericRenditionID;
                renditionid = genericRenditionID == null ? renditionid : (long)genericRenditionID.Value;
            }
            Rendition rendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DocumentType_ReadDocuments_DocumentType))
            {
                // Renditions are indexed by file type number, which is why the FileTypeNum
                // properties feed renditionid.
                rendition = document.Revisions[revisionid].Renditions[renditionid];
            }

            // Delete and purge skip rule evaluation. Removal is queued by document id only,
            // covering all revisions and gateways.
            if (eventType == EventManager.DocumentEventType.DeleteDocument || eventType == EventManager.DocumentEventType.PurgeDocument)
            {
                engine.QueueRemovalOfCachedFile(session, rendition.DocumentID);
                return;
            }

            engine.EvaluateRulesOnRendition(session, rendition);
        }
    }
}
