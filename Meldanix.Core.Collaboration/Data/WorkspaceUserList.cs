/*
 * Collection of WorkspaceUser entries, serialized under a WorkspaceUserList root element, with a
 * lookup by workspace and user.
 */
using System;
using Meldanix.Data.Legacy;
using System.Xml.Serialization;


namespace Meldanix.Core.Collaboration.Data
{
	[XmlRoot(ElementName="WorkspaceUserList", Namespace="")]
	[Serializable]
	public class WorkspaceUserList : DataObjectList<WorkspaceUser>
	{
		public WorkspaceUserList()
		{
		}


		/// <summary>
		/// Linear scan in list order. Returns the first entry matching both IDs, or null when none
		/// matches, including on an empty list.
		/// </summary>
		public WorkspaceUser Find(long workspaceID, long userID)
		{
			WorkspaceUser workspaceUser = null;

			foreach (WorkspaceUser workspaceUserItem in this)
			{
				if (workspaceUserItem.WorkspaceID == workspaceID && workspaceUserItem.UserID == userID)
				{
					workspaceUser = workspaceUserItem;
					break;
				}
			}
			return workspaceUser;
		}
	}
}
