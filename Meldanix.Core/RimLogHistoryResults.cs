using Meldanix.Core.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Wraps a collection of RimLogHistoryEntry objects and provides
    /// methods for accessing them.
    /// </summary>
    public class RimLogHistoryResults : DataObjectResults<RimLogHistoryEntry>
    {
        /// <summary>
        /// Called to see if an object will be allowed to be inserted.  Either returns true 
        /// or throws an exception.
        /// </summary>
        protected override bool allowInsert(RimLogHistoryEntry obj)
        {
            // Each entry is resolved against the user cache of its own data source, so results
            // from different data sources get names from the matching user list.
            UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(obj.DataSourceName).Find(obj.UserID);
            if (user != null)
            {
                obj.DisplayName = user.DisplayName;
            }
            else
            {
                // Unknown users get an empty name rather than null, and the entry is still
                // inserted.
                obj.DisplayName = string.Empty;
            }
            return true;
        }
    }
}
