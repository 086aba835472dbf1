/*
 * Wraps one share row that grants a user a set of permission flags on an envelope and exposes it
 * through the public IEnvelopeUser view; EnvelopeUserList finds a share by user.
 */
using System;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class EnvelopeUser : DataObjectContainer<FenteLor.envelopexuser>, Meldanix.IEnvelopeUser
	{
		long Meldanix.IEnvelopeUser.UserID
		{
			get { return UserId; }
		}
		Meldanix.EnvelopePermissions Meldanix.IEnvelopeUser.Permissions
		{
			get { return (Meldanix.EnvelopePermissions)Permissions; }
		}

		public long UserId
		{
			get
			{
				return dataObject.usernum;
			}
			set
			{
				dataObject.usernum = value;
			}
		}

		public long EnvelopeId
		{
			get
			{
				return dataObject.envelopenum;
			}
			set
			{
				dataObject.envelopenum = value;
			}
		}

		/// <summary>
		/// The flags are stored as a 64-bit number, and both directions use a plain cast, so bits
		/// the enum does not define pass through unchanged.
		/// </summary>
		public EnvelopePermissionFlags Permissions
		{
			get
			{
				return (EnvelopePermissionFlags)dataObject.flags;
			}
			set
			{
				dataObject.flags = Convert.ToInt64(value);
			}
		}
	}

	public class EnvelopeUserList : DataObjectList<EnvelopeUser>
	{
		/// <summary>
		/// A linear scan that returns the first share for the user, or null when none matches.
		/// </summary>
		public EnvelopeUser GetEnvelopeUser(long userID)
		{
			EnvelopeUser envelopeUser = null;
			foreach (EnvelopeUser share in this)
			{
				if (share.UserId == userID)
				{
					envelopeUser = share;
					break;
				}
			}
			return envelopeUser;
		}
	}
}
