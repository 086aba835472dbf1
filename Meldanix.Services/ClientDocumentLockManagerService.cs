using System;
using Meldanix.Core;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "DocumentLockManager" requests: the document lock that its viewer takes
	/// before a change to a document and releases afterwards.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "DocumentLockManager")]
	public class ClientDocumentLockManagerService : ServiceClassBase
	{
		/// <summary>
		/// Locks the document for the session. A lock that another holds is not granted: the
		/// document is then already locked, by a doc lock or by the user named.
		/// </summary>
		[ServiceMethod("Lock")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("isLockGranted", true, ServiceParameterDirection.Output)]
		[ServiceParameter("isAlreadyLocked", true, ServiceParameterDirection.Output)]
		[ServiceParameter("isLockedByDocLock", true, ServiceParameterDirection.Output)]
		[ServiceParameter("lockedUserName", false, ServiceParameterDirection.Output)]
		private void Lock()
		{
			DocumentLockStatus status;
			bool granted = GetDocument().TryLock(LockTypes.DocumentLock, out status);
			SoaResponse.AddParameter("isLockGranted", granted);
			SoaResponse.AddParameter("isAlreadyLocked", !granted);
			SoaResponse.AddParameter("isLockedByDocLock", !granted && status.Status == Meldanix.DocumentLock.It_was_locked_by_docLock);
			UserInfo user = granted ? null : status.UserWithLock;
			if (user != null)
			{
				SoaResponse.AddParameter("lockedUserName", user.DisplayName);
			}
		}

		/// <summary>
		/// Releases the session's lock on the document.
		/// </summary>
		[ServiceMethod("Unlock")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		private void Unlock()
		{
			GetDocument().TryUnlock(LockTypes.DocumentLock);
		}

		private Document GetDocument()
		{
			Document document = Document.FromID(Session, GetRequestProperty("documentID", 0L));
			if (document == null)
			{
				throw new InvalidOperationException("Document not found: " + GetRequestProperty("documentID", 0L));
			}
			return document;
		}
	}
}
