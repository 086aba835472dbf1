/*
 * Labels an entry by item title, item number, or number with text; 0 means title.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum LabelingScheme {
        ItemTitle = 0,
        ItemNumber = 1,
        ItemNumberAndText = 2,
    }
}
