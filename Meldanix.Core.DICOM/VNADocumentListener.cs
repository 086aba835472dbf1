/*
 * Reacts to document events by purging the stored study data of a document when that document is
 * purged; every other event type returns without doing anything. GetDocumentEventHandler hands out
 * the static DocumentEventHandler as the delegate to register.
 */
using Meldanix.Core.DICOM.Data;
using Meldanix.Types;

namespace Meldanix.Core.DICOM
{
    class VNADocumentListener : IDocumentListener
    {
        #region IDocumentListener Members

        public DocumentEventHandler GetDocumentEventHandler()
        {
            return DocumentEventHandler;
        }

        internal static void DocumentEventHandler(Session session, Document document,
          EventManager.DocumentEventType eventType,
          EventManager.DocumentEventFlags flags,
          EventManager.DocumentEventProperties properties)
        {
            // Only PurgeDocument has an effect. DeleteDocument leaves the switch without any
            // action, so study rows remain after a plain delete and are removed only on purge.
            switch (eventType)
            {
                case EventManager.DocumentEventType.NewRevision:
                case EventManager.DocumentEventType.NewDocument:
                case EventManager.DocumentEventType.CompletelyDeleteRevision:
                    return;
                case EventManager.DocumentEventType.DeleteDocument:
                    break;
                case EventManager.DocumentEventType.PurgeDocument:
                    VNAStudy.PurgeStudyData(session, document.ID);
                    break;
                case EventManager.DocumentEventType.CommitDocument:
                    return;
                default:
                    return;
            }
        }
        #endregion
    }


}
