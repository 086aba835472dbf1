/*
 * Numbering starts at 1, so the default value 0 has no name.
 */
namespace Meldanix.WorkView.Enumerations
{
    public enum DisplayResultOptionType
    {
        NoDisplay = 1,
        DisplayDocument = 2,
        DisplayDisplayTemplate = 3
    }
}
