namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    ///     An interface which denotes a given concrete object exposes/provides a unique ID
    /// </summary>
    public interface IUniqueID
    {
        /// <summary>
        /// Internal database ID; unique per concrete type, not across types.
        /// </summary>
        long ID { get; }
    }
}
