namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The places of the reserved chart tabs in a tab sequence, in the order UIPreference builds them.
    /// </summary>
    public enum ReservedTabSequence : long
    {
        PERSONAL = 1,
        LOOSE_DOCUMENTS = 2,
        NEW_DOCUMENTS = 3,
        ALL = 4,
    }
}
