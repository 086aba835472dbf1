/*
 * Which part of a style is meant: color, font or font size.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum StylePartType {
        Color = 0,
        Font = 1,
        FontSize = 2,
    }
}
