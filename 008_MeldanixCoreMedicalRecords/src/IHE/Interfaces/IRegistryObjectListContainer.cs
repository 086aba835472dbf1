using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Registry objects together with the document relationship used to build them.
    /// </summary>
    public interface IRegistryObjectListContainer
    {
        IRegistryObjectList RegistryObjectList { get; }
        IDocumentRelationship DocumentRelationship { get; }
    }
}
