/*
 * Holds approval group memberships and allows no second active entry for the same user and group.
 */
using Meldanix.Data.Legacy;


namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for ApprovalGroupUserList.
	/// </summary>
	public class ApprovalGroupUserList : DataObjectList<ApprovalGroupUser>
	{
		/// <summary>
		/// Only an Active entry for the same user and group blocks the add, so an entry can be
		/// added alongside an inactive one with the same pair.
		/// </summary>
		public int Add(ApprovalGroupUser agUser)
		{
			//Check for uniqueness
			ApprovalGroupUser existing = Find(agUser.UserID, agUser.ApprovalGroupID);
			if (existing != null)
			{
				return this.Count;
			}
			base.Add(agUser);			
			return this.Count;
		}

		/// <summary>
		/// Returns the first Active entry matching both IDs, or null if there is none; inactive
		/// entries never match.
		/// </summary>
		public ApprovalGroupUser Find(long userID, long approvalGroupID)
		{
			ApprovalGroupUser agUser = null;
			foreach (ApprovalGroupUser thisAGUser in this)
			{
				if (thisAGUser.ApprovalGroupID == approvalGroupID && thisAGUser.UserID == userID && thisAGUser.Status == ApprovalGroupUser.UserStatusType.Active)
				{
					agUser = thisAGUser;
					break;
				}
			}
			return agUser;
		}
	}
}
