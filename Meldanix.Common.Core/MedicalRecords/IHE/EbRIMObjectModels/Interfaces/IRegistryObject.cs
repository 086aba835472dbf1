using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>
    /// An ebRIM registry object of an IHE submission (extrinsic object, registry package,
    /// association or classification), with its attributes, slots, classifications and external
    /// identifiers.
    /// </summary>
    public interface IRegistryObject
    {
        string Name { get; }

        string Description { get; }

        EBXmlIdentifiableType IdentifiableType { get; }

        AttributeContextType Context { get; set; }

        IEnumerable<IXmlAttribute> XmlAttributes { get; }

        IEnumerable<ISlot> Slots { get; }

        IEnumerable<IClassificationType> ClassificationTypes { get; }

        IEnumerable<IExternalIdentifier> ExternalIdentifiers { get; }

        void AddSlot(ISlot slot);
    }
}
