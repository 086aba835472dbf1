using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Inputs needed to validate a document entry's metadata.
    /// </summary>
    internal interface IDocumentEntryValidationProperties 
    {
        ISlotCreator SlotCreator { get; }
        IHashSize HashSize { get; }
        IRegistryObject RegistryObject { get; }
        string RepositoryUniqueId { get; }
    }
}
