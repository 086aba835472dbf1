using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{ 
    /// <summary>
    /// Removes the registry objects recorded by a transaction record.
    /// </summary>
    public interface IRegistryObjectPurge
    {
        void Purge(ITransactionRecord record);
    }
}
