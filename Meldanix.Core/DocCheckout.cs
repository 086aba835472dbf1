/*
 * Wraps a doccheckout record as a lockable checkout. The constructors copy the locked item's key,
 * and optionally the session's user and session IDs, into the record. The properties read those
 * stored fields back.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
	public class DocCheckout : DataObjectContainer<doccheckout>, ILockable
	{
		private LockType _lockKeyType = LockType.DocCheckout;

		[Obsolete("Do not use", true)]
		public DocCheckout()
		{
			dataObject.docrevnum = 0;
		}

		public DocCheckout(doccheckout doccheckout)
			: base(doccheckout)
		{
		}

		/// <summary>
		/// Runs the lockable constructor first, so the item key is stored before the user and
		/// session IDs are added.
		/// </summary>
		public DocCheckout(Session session, ILockable lockable)
			: this(lockable)
		{
			dataObject.usernum = session.User.ID;
			dataObject.sessionid = session.SessionID;
		}

		protected DocCheckout(ILockable lockable)
		{
			dataObject.itemnum = lockable.LockKeyID;
			_lockKeyType = lockable.LockType;
		}

		public long DocumentRevisionID => dataObject.docrevnum;

		public long DocumentID => dataObject.itemnum;

		public long SessionID => dataObject.sessionid;

		public long UserID => dataObject.usernum;

		public DateTime CheckoutTime
		{
			get
			{
				return dataObject.checkouttime;
			}
			set
			{
				dataObject.checkouttime = value;
			}
		}

		/// <summary>
		/// LockKeyID and DocumentID both read the item number copied from the lockable's key.
		/// </summary>
		public long LockKeyID => dataObject.itemnum;

		public LockType LockType => LockType.DocCheckout;

		public DateTime LockTime => dataObject.checkouttime;
	}
}
