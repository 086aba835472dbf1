using System;
using Meldanix;
using Meldanix.Common;
using Meldanix.Core.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	/// A standard checkout stored as a doccheckout row. Unlike a persistent checkout, it cannot be
	/// created or checked in here; it can only be read or undone.
	/// </summary>
	public class CheckOutItemStandard : CoreDataObjectContainerSessionBased<doccheckout>, ICheckOutItemStandard
	{
		private bool _isDeleted;

		[Obsolete]
		public CheckOutItemStandard()
			: base()
		{
		}

		public static bool IsDocumentCheckedOut(Session session, long docID)
		{
			Guard.VerifyArgumentNotNull(session, "Session");
			if (docID <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(docID), "Document ID's may only be positive numbers");
			}
			var da = new DocumentDataAccess(session);
			return da.IsCheckedOutStandard(docID);
		}

		/// <summary>
		/// Returns the Document's standard check out by ID number.
		/// </summary>
		/// <exception cref="InvalidOperationException">Throws if the current session does not have permissions to access the checkouts of the document.</exception>
		public static CheckOutItemStandard GetCheckOutItem(Session session, long docID)
		{
			CheckOutItemStandard coItem;
			if (!TryGetCheckOutItem(session, docID, out coItem))
			{
				throw new InvalidOperationException(string.Format("Failed to retrieve standard check out entry for document ID #({0}) with user ID #({1})", docID, session.User.ID));
			}
			return coItem;
		}

		public static bool TryGetCheckOutItem(Session session, long docID, out CheckOutItemStandard coItem)
		{
			Guard.VerifyArgumentNotNull(session, "Session");
			if (docID <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(docID), "Document ID's may only be positive numbers");
			}
			var da = new DocumentDataAccess(session);
			return da.GetStandardCheckOut(docID, out coItem);
		}

		/// <summary>
		/// If a caller without SystemAdmin asks for all users, the request is quietly reduced to
		/// the caller's own checkouts.
		/// </summary>
		public static CheckOutItemStandardList GetAllCheckOutItems(Session session, bool allUsers)
		{
			Guard.VerifyArgumentNotNull(session, "Session");
			if (allUsers && !User.AccessPermissionsWithOverrides(session, ClientPrivilege.SystemAdmin))
			{
				allUsers = false;
			}

			var da = new DocumentDataAccess(session);
			return da.GetAllStandardCheckOuts(allUsers);
		}
		/// <summary>
		/// Returns the ID of the Document associated with the CheckOut.
		/// </summary>
		public long DocumentID
		{
			get
			{
				return dataObject.itemnum;
			}
		}

		/// <summary>
		/// Returns the ID of the User associated with the CheckOut
		/// </summary>
		public long UserID
		{
			get
			{
				return dataObject.usernum;
			}
		}

		/// <summary>
		/// Gets the date and time (local time) the Document was checked out.
		/// </summary>
		public DateTime CheckOutDateTime
		{
			get
			{
				return dataObject.checkouttime;
			}
		}

		public long DocumentRevisionNumber
		{
			get
			{
				return dataObject.docrevnum;
			}
		}

		public long SessionID
		{
			get
			{
				return dataObject.sessionid;
			}
		}

		/// <summary>
		/// Removes the current user's checkout on the document if it exists.
		/// </summary>
		/// <returns>True if the standard checkout was able to be successfully undone.</returns>
		/// <exception cref="InvalidOperationException">Throws if a previous standard checkout on this object was already undone.</exception>
		public bool TryUndo()
		{
			if (_isDeleted)
				throw new InvalidOperationException("Operation failed. This item was related to a DB entry that was removed.");

			// Here undo needs SecurityRightsAdmin, not SystemAdmin as for persistent checkouts,
			// and it writes no audit entry.
			if (dataObject.usernum != Session.User.ID && !User.AccessPermissionsWithOverrides(Session, ClientPrivilege.SecurityRightsAdmin))
			{
				return false;
			}

			var da = new DocumentDataAccess(Session);

			if (da.RemoveStandardCheckOut(this))
			{
				_isDeleted = true;
				clear();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the current user's checkout on the document if it exists.
		/// </summary>
		/// <exception cref="InvalidOperationException">Throws if the standard checkout was not able to be successfully undone.</exception>
		/// <exception cref="InvalidOperationException">Throws if a previous standard checkout on this object was already undone.</exception>
		public void Undo()
		{
			if (!TryUndo())
			{
				throw new InvalidOperationException(string.Format("Undo failed for checkout of Document with ID# {0}", dataObject.itemnum));
			}
		}

		private void clear()
		{
			this.Session = null;
		}
	}
}
