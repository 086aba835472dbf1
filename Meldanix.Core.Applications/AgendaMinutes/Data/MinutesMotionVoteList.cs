/*
 * Typed DataObjectList of MinutesMotionVote items with no added behaviour.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MinutesMotionVoteList : DataObjectList<MinutesMotionVote>
    {
    }
}
