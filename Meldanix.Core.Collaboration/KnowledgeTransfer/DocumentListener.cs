/*
 * Reacts to document events by adding the document to knowledge transfer. An archive event always
 * adds it, an update event adds it when the NewRevision or Reindex flag test passes, and other
 * events are ignored. GetDocumentEventHandler hands out the static handler as a delegate.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    class DocumentListener : IDocumentListener
    {
        /// <summary>
        /// Get the reference to the event handler
        /// </summary>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            return new DocumentEventHandler(DocumentEventHandler);
        }

        /// <summary>
        /// Handler for the event
        /// </summary>
        public static void DocumentEventHandler(Session session, Meldanix.Core.Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            switch (eventType)
            {
                case EventManager.DocumentEventType.ArchiveDocument:
                    AddDocumentToKnowledgeTransfer(session, document);
                    break;
                case EventManager.DocumentEventType.UpdateDocument:
                    if (Meldanix.Common.FlagUtility.IsFlagSet(EventManager.DocumentEventFlags.NewRevision, flags))
                    {
                        AddDocumentToKnowledgeTransfer(session, document);
                    }
                    if (Meldanix.Common.FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.Reindex))
                        AddDocumentToKnowledgeTransfer(session, document);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Add the document with the specified instance to the knowledge transfer.
        /// </summary>
        public static void AddDocumentToKnowledgeTransfer(Session session, Meldanix.Core.Document document)
        {
            Module module = new Module(session);
            KnowledgeTransfer kt = module.GetKnowledgeTransfer();
            // The privilege override covers only the add call inside this using block and ends
            // when the block disposes it.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowAddToKnowledgeTransfer))
            {
                Int64 docID = document.ID;
                // The revision comes from the document's LatestRevision at the time the event is
                // handled, not from the event properties.
                Int64 revisionNum = document.LatestRevision.ID;
                Int64 typeID = document.DocumentTypeID;

                kt.AutoAddDocument(docID, revisionNum, typeID);
            }
        }
    }
}
