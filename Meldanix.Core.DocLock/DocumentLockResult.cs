using Meldanix.Common.Core;
using Meldanix.DocLock;

namespace Meldanix.Core.DocLock
{
	/// <summary>
	/// Result of actions prevented by a document lock.
	/// </summary>
	public class DocumentLockResult
	{
		/// <summary>
		/// Did the action succeed.
		/// </summary>
		public bool IsAllowed
		{
			// Allowed only when no lock flag remains; overridden locks are recorded separately and
			// do not count here.
			get { return this.CurrentLocks == DocLockLockTypes.None; }
		}

		/// <summary>
		/// Within multiple checks, which locks does the document have.
		/// </summary>
		public DocLockLockTypes CurrentLocks { get; set; }

		/// <summary>
		/// The locks that were overriden in this result.
		/// </summary>
		public DocLockLockTypes OverriddenLocks { get; set; }

		/// <summary>
		/// Throws a <see cref="DocumentLockedException"/> based on the type of lock we have on the document.
		/// </summary>
		/// <param name="doc">The document that actions were being prevented on.</param>
		public void ThrowDocumentLockedException(Document doc)
		{
			// Always throws; the exception carries CurrentLocks so callers can tell which lock
			// types blocked the action.
			throw new DocumentLockedException(doc, LockTypes.DocumentLock, CurrentLocks);
		}
	}
}
