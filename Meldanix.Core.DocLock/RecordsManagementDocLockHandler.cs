/*
 * Handles the records management lock through one shared instance, which the lock handler table
 * also uses for the Unset reason. Overriding depends only on the session.
 */
using Meldanix.Common.Core;
using Meldanix.DocLock;

namespace Meldanix.Core.DocLock
{
	internal class RecordsManagementDocLockHandler : IDocLockHandler
	{
		public DocLockLockTypes LockType
		{
			get { return DocLockLockTypes.RecordsManagement; }
		}

		private RecordsManagementDocLockHandler() { }
		public static RecordsManagementDocLockHandler Instance { get; } = new RecordsManagementDocLockHandler();

		public bool IsActionOverridden(Document doc, Session session, DocumentLockActions lockType)
		{
			// Neither the document nor the action affects the result. The cast throws
			// InvalidCastException if the session lacks ISecurityOverride.
			return ((ISecurityOverride)session).IsRecordsManagementSecurityOverridden();
		}
	}
}
