using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.DocLock;

namespace Meldanix.Core.DocLock
{
	/// <summary>
	/// Provides static data and methods relating to document locks.
	/// </summary>
	public static class DocumentLocks
	{
		/// <summary>
		/// A dictionary mapping doc lock reasons to handlers.
		/// </summary>
		private static IReadOnlyDictionary<DocLockReason, IDocLockHandler> DocumentLockHandlers { get; } = new Dictionary<DocLockReason, IDocLockHandler>
		{
			{ DocLockReason.RecordsManagementDocumentLocked, RecordsManagementDocLockHandler.Instance },
			{ DocLockReason.ExternalClinicalDocument, ExternalClinicalDocumentDocLockHandler.Instance },
			{ DocLockReason.DocumentRetention, DocumentRetentionDocLockHandler.Instance },

			//We know that this is unless it's RM, so why not always return RM until elsewhere is fully handled.
			{ DocLockReason.Unset, RecordsManagementDocLockHandler.Instance },
		};

		/// <summary>
		/// Returns the lock handler for the given lock reason.
		/// </summary>
		public static IDocLockHandler GetDocumentLockHandlerForLockReason(DocLockReason reason)
		{
			// Reasons without a handler fall through to the unknown handler rather than throwing.
			if (DocumentLockHandlers.ContainsKey(reason))
			{
				return DocumentLockHandlers[reason];
			}

			// The unknown handler never reports an override, so an unmapped reason is never
			// overridden.
			return UnknownDocLockHandler.Instance;
		}

		/// <summary>
		/// Converts the given <see cref="DocLockReason"/> into the <see cref="DocLockLockTypes"/> that it identifies.
		/// </summary>
		/// <param name="lockReason">The reason that a document is locked.</param>
		/// <returns>The lock type to which the given lock reason applies.</returns>
		public static DocLockLockTypes DocLockReasonToLockTypes(DocLockReason lockReason)
		{
			// For example, DocLockReason.Unset maps to RecordsManagement, and an unregistered
			// reason maps to Unknown.
			return GetDocumentLockHandlerForLockReason(lockReason).LockType;
		}
	}
}
