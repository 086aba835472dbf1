/*
 * Records document changes in a transfer-event table for document types that have document
 * transfer enabled. When a reindex moves a document between types, it also records a delete
 * against the old type. Each record is written through SynchDocumentListenerData, which merges the
 * new action into any existing row for the same document and type.
 */
using Meldanix.Common;

namespace Meldanix.Core.SynchListener
{
	public class SynchDocumentListener : IDocumentListener
	{
		#region IDocumentListener Members

		public DocumentEventHandler GetDocumentEventHandler()
        {
			return new DocumentEventHandler(DocumentEventHandler);
        }

		#endregion

		public static void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
		{
			DocumentType docType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(document.DocumentTypeID);

			if (docType != null &&
				docType.Options.DocumentTransferEnabled == true)
			{
				SynchDocumentListenerData listenerData = new SynchDocumentListenerData(session.DataSourceName);

				// Only these event types are recorded, and the event's numeric value is stored as
				// the action.
				switch (eventType)
				{
					case EventManager.DocumentEventType.CreateDocument:
					case EventManager.DocumentEventType.UpdateDocument:
					case EventManager.DocumentEventType.DeleteDocument:
					case EventManager.DocumentEventType.UndeleteDocument:
					case EventManager.DocumentEventType.PurgeDocument:
					case EventManager.DocumentEventType.CommitDocument:
					case EventManager.DocumentEventType.ManualDocumentEvent:
						listenerData.InsertOrUpdateItem(document.ID, document.DocumentTypeID, (long)eventType, document.Status);
						break;
				}
			}

			// A reindex is recorded as a DeleteDocument under the previous type, so that type's
			// transfer record sees the document leave. The new type gets its own record from the
			// branch above.
			if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.Reindex))
			{
				if (properties.PreviousDocumentTypeID.HasValue)
				{
					DocumentType prevType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(properties.PreviousDocumentTypeID.Value);

					if(prevType != null &&
						prevType.Options.DocumentTransferEnabled == true)
					{
						SynchDocumentListenerData listenerData = new SynchDocumentListenerData(session.DataSourceName);

						listenerData.InsertOrUpdateItem(document.ID, properties.PreviousDocumentTypeID.Value, (long)EventManager.DocumentEventType.DeleteDocument, document.Status);
					}
				}
			}
		}
	}
}
