/*
 * Handles the document retention lock through one shared instance. An action is overridden only
 * when the session grants the retention override; the document and the requested action are
 * ignored.
 */
using Meldanix.DocLock;

namespace Meldanix.Core.DocLock
{
	internal class DocumentRetentionDocLockHandler : IDocLockHandler
	{
		public DocLockLockTypes LockType
		{
			get { return DocLockLockTypes.DocumentRetention; }
		}

		private DocumentRetentionDocLockHandler() { }
		public static DocumentRetentionDocLockHandler Instance { get; } = new DocumentRetentionDocLockHandler();

		public bool IsActionOverridden(Document doc, Session session, DocumentLockActions lockType)
		{
			// The cast throws InvalidCastException when the session does not implement
			// ISecurityOverride.
			return ((ISecurityOverride)session).IsDocumentRetentionDocLockSecurityOverridden();
		}
	}
}
