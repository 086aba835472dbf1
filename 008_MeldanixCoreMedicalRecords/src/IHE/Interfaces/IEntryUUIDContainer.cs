namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// An object identified by both an entry UUID string and a numeric database ID.
    /// </summary>
    public interface IEntryUUIDContainer
    {
        string EntryUUID { get; set; }
        long ID { get; }
    }
}
