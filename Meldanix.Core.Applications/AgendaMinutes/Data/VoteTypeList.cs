using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents a list of vote type objects
    /// </summary>
    public class VoteTypeList : DataObjectList<VoteType>
    {
        /// <summary>
        /// Returns a list of possible vote types.
        /// </summary>
        public static VoteTypeList GetVoteTypes(Session session)
        {
            // Returns every vote type the data layer holds; no filtering is done here.
            DataAccess access = new DataAccess(session);
            return access.GetVoteTypes();
        }
    }
}
