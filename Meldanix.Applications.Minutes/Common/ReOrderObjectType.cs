/*
 * Kinds of objects a reorder names; 2 here is RollCall, not MinutesItem as in moves.
 */
namespace Meldanix.Applications.Minutes.Common {
    public enum ReOrderObjectType {
        AgendaSection = 0,
        AgendaItem = 1,
        RollCall = 2,
        Item = 3,
        Motion = 4,
        MotionVote = 5,
    }
}
