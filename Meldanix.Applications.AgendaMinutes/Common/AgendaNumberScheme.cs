/*
 * Numbering styles for outline levels, 0 to 4; 0 hides the number.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum AgendaNumberScheme {
        Hidden = 0,
        RomanNumeralsUppercase = 1,
        AlphabetUppercase = 2,
        AlphabetLowercase = 3,
        RomanNumeralsLowercase = 4,
    }
}
