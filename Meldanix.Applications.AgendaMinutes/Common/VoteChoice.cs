/*
 * A member's vote on a motion, from For through OffDais.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum VoteChoice {
        For = 0,
        Against = 1,
        Abstain = 2,
        Absent = 3,
        Recused = 4,
        OffDais = 5,
    }
}
