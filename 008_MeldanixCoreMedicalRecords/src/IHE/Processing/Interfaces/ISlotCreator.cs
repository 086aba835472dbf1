using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    ///     Creates the default hash and size slots for ExtrinsicObjects / documents
    /// </summary>
    internal interface ISlotCreator
    {
        /// <summary>
        /// Adds a slot holding the document hash to the given registry object.
        /// </summary>
        void CreateHashSlot(string hash, IRegistryObject regObj);
        /// <summary>
        /// Adds a slot holding the document size to the given registry object.
        /// </summary>
        void CreateSizeSlot(long size, IRegistryObject regObj);
        /// <summary>
        /// Adds a slot naming the repository that holds the document.
        /// </summary>
        void CreateRepositoryUniqueIdSlot(string repoID, IRegistryObject regObj);
    }
}
