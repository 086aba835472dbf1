using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// The members' votes on the motions of one agenda item or section, as returned for public access.
    /// </summary>
    public class PublicAgendaMotionVoteList : DataObjectList<MinutesMotionVote>
    {
    }
}
