namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The IDs of the chart tabs that no uitab row holds (UIPreference builds them on each call).
    /// Negative, so that no ID of a stored tab equals one; long, as UITab.IsReservedTabID tests a
    /// tab ID with Enum.IsDefined. Status is the ID the new documents tab is recognized by.
    /// </summary>
    public enum ReservedTabID : long
    {
        PERSONAL = -1,
        LOOSE_DOCUMENTS = -2,
        NEW_DOCUMENTS = -3,
        Status = NEW_DOCUMENTS,
        ALL = -4,
    }
}
