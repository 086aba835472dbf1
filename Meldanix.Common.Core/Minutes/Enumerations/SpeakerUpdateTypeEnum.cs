/*
 * Kinds of speaker update, each fixed to an explicit value from 0 to 2.
 */
namespace Meldanix.Common.Core.Minutes.Enumerations {
    public enum SpeakerUpdateTypeEnum {
        Position = 0,
        Time = 1,
        Notes = 2,
    }
}
