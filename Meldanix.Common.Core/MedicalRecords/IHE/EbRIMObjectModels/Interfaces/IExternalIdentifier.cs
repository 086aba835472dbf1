using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>An ebRIM external identifier of a registry object.</summary>
    public interface IExternalIdentifier
    {
        string Name { get; }

        IEnumerable<IXmlAttribute> XmlAttributes { get; }

        IEnumerable<ISlot> Slots { get; }
    }
}
