/*
 * Searches notification rows that are already loaded into the list, in memory.
 */
namespace Meldanix.Core.Collaboration.Data {

    public class PostNotifyList
        : Meldanix.Data.Legacy.DataObjectList<PostNotify> {

        /// <summary>
        /// Searches for a user notification based on UserID, NotificationType, and ThreadID
        /// </summary>
        public PostNotify Find(long userID, NotificationType notificationType, long threadID)
        {
            // Returns the first entry whose user, type and thread ID all match, or null when none
            // does. DiscussionGroupID is not compared.
            PostNotify postNotifyFound = null;
            foreach (PostNotify postNotify in this)
            {
                if (   postNotify.UserID == userID
                    && postNotify.Type == notificationType
                    && postNotify.ThreadID == threadID)
                {
                    postNotifyFound = postNotify;
                    break;
                }
            }
            return postNotifyFound;
        }
    }

}
