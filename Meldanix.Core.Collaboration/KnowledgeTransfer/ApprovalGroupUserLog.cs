/*
 * Records a past approval group membership: the group, the user, the activation and deactivation
 * times, and the status it ended with, using the same status values as ApprovalGroupUser.
 */
using Meldanix.Data.Legacy;
using FenteLor;

using System;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for ApprovalGroupUserLog.
	/// </summary>
	public class ApprovalGroupUserLog : DataObjectContainer<rgaguserslog>
	{
		public ApprovalGroupUserLog()
		{
		}

		public long ApprovalGroupID
		{
			get { return dataObject.approvalgroupnum; }
			set { dataObject.approvalgroupnum = value; }
		}

		public long UserID
		{
			get { return dataObject.usernum; }
			set { dataObject.usernum = value; }
		}

		public DateTime DateActivated
		{
			get { return dataObject.dateactivated; }
			set { dataObject.dateactivated = value; }
		}

		public DateTime DateDeactivated
		{
			get { return dataObject.datedeactivated; }
			set { dataObject.datedeactivated = value; }
		}

		public ApprovalGroupUser.UserStatusType Status
		{
			get { return (ApprovalGroupUser.UserStatusType) (int) dataObject.status; }
			set { dataObject.status = Convert.ToInt64(value); }
		}
	}
}
