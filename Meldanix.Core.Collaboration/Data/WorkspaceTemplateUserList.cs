using Meldanix.Data.Legacy;
using System;
using System.Xml.Serialization;

namespace Meldanix.Core.Collaboration.Data
{
    /// <summary>
    /// Serializable list of template users, with a lookup by template ID and user ID.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "WorkspaceTemplateUserList", Namespace = "")]
    public class WorkspaceTemplateUserList : DataObjectList<WorkspaceTemplateUser>
    {
        /// <summary>
        /// Gets the user created from a certain template and for a specific user. Useful to check if a certain WorkspaceUser already exists.
        /// </summary>
        /// <param name="workspaceTemplateID">The workspace template to see if the user is associated with.</param>
        /// <param name="userID">The user to check if they belong to the template.</param>
        /// <returns>The user or null if no user was found.</returns>
        public WorkspaceTemplateUser Find(int workspaceTemplateID, int userID)
        {
            // Stays null if no entry matches, which callers use to tell that no such user exists
            // yet.
            WorkspaceTemplateUser wtUser = null;

            // A linear scan that returns the first match. If there are duplicate entries for the
            // same pair, later ones are never returned. An empty list gives null.
            for (int i = 0; i < this.Count; i++)
            {
                WorkspaceTemplateUser user = this[i];
                if (user.WorkspaceTemplateID == workspaceTemplateID && user.UserID == userID)
                {
                    wtUser = user;
                    break;
                }
            }
            return wtUser;
        }
    }
}
