/*
 * Fallback handler for lock reasons that have no registered handler. It reports the Unknown lock
 * type and never lets a session override the lock for any action.
 */
using Meldanix.Common.Core;
using Meldanix.DocLock;

namespace Meldanix.Core.DocLock
{
	/// <summary>
	/// Returns a result indicating "not locked".
	/// </summary>
	public class UnknownDocLockHandler : IDocLockHandler
	{
		public DocLockLockTypes LockType
		{
			get { return DocLockLockTypes.Unknown; }
		}

		private UnknownDocLockHandler() { }
		public static UnknownDocLockHandler Instance { get; } = new UnknownDocLockHandler();

		public bool IsActionOverridden(Document doc, Session session, DocumentLockActions lockAction)
		{
			// No session or action can override this lock.
			return false;
		}
	}
}
