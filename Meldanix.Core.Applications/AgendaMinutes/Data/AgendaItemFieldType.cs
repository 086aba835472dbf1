namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// The data types (uffield.fielddatatype) of the form fields that hold an agenda item's own
    /// fields; the field's default value names its agenda text type.
    /// </summary>
    public enum AgendaItemFieldType : long
    {
        // No source gives the number; it is the agenda text type's item type number
        // (RepositoryItemType.AgendaTextType).
        AgendaTextType = 49,
    }
}
