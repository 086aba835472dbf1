/*
 * Kinds of objects a move names; 2 here is MinutesItem, while in ReOrderObjectType it is RollCall.
 */
namespace Meldanix.Applications.Minutes.Common {
    public enum PersistMoveObjectType {
        AgendaSection = 0,
        AgendaItem = 1,
        MinutesItem = 2,
        MinutesMotion = 3,
        MinutesMotionVote = 4,
    }
}
