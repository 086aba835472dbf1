/*
 * Handles the external clinical document lock through one shared instance. Whether the lock is
 * overridden is decided per action by the session's security override.
 */
using Meldanix.DocLock;

namespace Meldanix.Core.DocLock
{
	internal class ExternalClinicalDocumentDocLockHandler : IDocLockHandler
	{
		public DocLockLockTypes LockType
		{
			get { return DocLockLockTypes.ExternalClinicalDocument; }
		}

		private ExternalClinicalDocumentDocLockHandler() { }
		public static ExternalClinicalDocumentDocLockHandler Instance { get; } = new ExternalClinicalDocumentDocLockHandler();

		public bool IsActionOverridden(Document doc, Session session, DocumentLockActions lockAction)
		{
			// The requested action is passed on here, so one session can be allowed some actions
			// and refused others. The document itself plays no part in the decision.
			return ((ISecurityOverride)session).IsExternalClinicalDocumentLockSecurityOverridden(lockAction);
		}
	}
}
