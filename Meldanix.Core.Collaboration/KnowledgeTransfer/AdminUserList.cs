/*
 * Holds AdminUser entries and allows at most one entry for each user and reading group pair. The
 * lookups scan the list in order. Find by user alone returns a new list that is filled through
 * this class's own Add. The nested comparer sorts entries by the name of their reading group.
 */
using Meldanix.Data.Legacy;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for AdminUserList.
	/// </summary>
	public class AdminUserList : DataObjectList<AdminUser>
	{
		/// <summary>
		/// Returns the first entry matching both IDs, or null if there is none; the scan is linear.
		/// </summary>
		public AdminUser Find(long userID, long readingGroupID)
		{
			AdminUser adminUser = null;
			foreach (AdminUser thisAdminUser in this)
			{
				if (thisAdminUser.UserID == userID && thisAdminUser.ReadingGroupID == readingGroupID)
				{
					adminUser = thisAdminUser;
					break;
				}
			}
			return adminUser;
		}

		public AdminUserList Find(long userID)
		{
			AdminUserList foundAdmins = new AdminUserList();
			foreach (AdminUser thisAdminUser in this)
			{
				if (thisAdminUser.UserID == userID)
				{
					foundAdmins.Add(thisAdminUser);
				}
			}
			return foundAdmins;
		}

		/// <summary>
		/// Adding a duplicate pair is silently ignored. The return value is the list size either
		/// way, so it does not show whether anything was added.
		/// </summary>
		public int Add(AdminUser adminUser)
		{
			//Check for uniqueness
			AdminUser existing = Find(adminUser.UserID, adminUser.ReadingGroupID);
			if (existing == null)
			{
				base.Add(adminUser);
			}			
			return this.Count;
		}

		public class AdminUserReadingGroupNameComparer : IComparer<AdminUser>
		{
			private Session _session;

			public AdminUserReadingGroupNameComparer(Session session)
			{
				_session = session;
			}

			/// <summary>
			/// Orders entries by the reading group name using string.CompareTo. If either reading
			/// group is null, the two entries compare as equal. Each comparison looks up both
			/// groups through the session.
			/// </summary>
			public int Compare(AdminUser x, AdminUser y)
			{
				ReadingGroup xRG = x.GetReadingGroup(_session);
				ReadingGroup yRG = y.GetReadingGroup(_session);
				if (xRG != null && yRG != null)
				{
					return xRG.Name.CompareTo(yRG.Name);
				}
				return 0;
			}
		}
	}
}
