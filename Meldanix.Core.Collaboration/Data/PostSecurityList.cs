namespace Meldanix.Core.Collaboration.Data {

    public class PostSecurityList
        : Meldanix.Data.Legacy.DataObjectList<PostSecurity> {

        /// <summary>
        /// Returns the first entry for the thread whose user or group ID matches, depending on
        /// isGroup; returns null when none matches.
        /// </summary>
        public PostSecurity Find(long threadID, long securityEntityID, bool isGroup)
        {
            PostSecurity foundSecurity;
            foreach (PostSecurity security in this)
            {
                if (security.PostThreadID == threadID
                    && security.IsGroup == isGroup)
                {
                    //Check to see if the entry matches the security entity that
                    //was passed in.  ie: group id or user id.

                    //SecurityEntityID could be a group ID or a User ID, we need to use the isGroup
                    //flag to determine if the security ID is a UserID or a GroupID.
                    if ((isGroup && security.UserGroupID == securityEntityID)
                        || (!isGroup && security.UserID == securityEntityID))
                    {
                        foundSecurity = security;
                        return foundSecurity;
                    }
                }
            }
            return null;
        }
    }

}
