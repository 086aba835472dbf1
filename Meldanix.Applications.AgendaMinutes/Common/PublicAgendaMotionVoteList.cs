namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The members' votes on the motions of one agenda item or section, as the public access site shows them.</summary>
    public class PublicAgendaMotionVoteList : System.Collections.Generic.List<Meldanix.Core.Applications.AgendaMinutes.Data.MinutesMotionVote> {
    }
}
