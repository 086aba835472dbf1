using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Typed list of providers carried in one synchronization message.
    /// </summary>
    public class SynchronizeProviderList : DataObjectList<SynchronizeProvider>
    {
    }
}
