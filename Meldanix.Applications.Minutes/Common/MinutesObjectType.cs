/*
 * Kinds of minutes objects; 0, the default value, is Section.
 */
namespace Meldanix.Applications.Minutes.Common {
    public enum MinutesObjectType {
        Section = 0,
        Item = 1,
        Motion = 2,
        MotionVote = 3,
        Minute = 4,
        RollCall = 5,
    }
}
