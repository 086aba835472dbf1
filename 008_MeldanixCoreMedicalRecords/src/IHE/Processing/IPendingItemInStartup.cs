namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    /// <summary>
    /// Cleans up and resets an item that was left pending when the service starts.
    /// </summary>
    public interface IPendingItemInStartup
    {
        void CleanAndResetItem();
    }
}
