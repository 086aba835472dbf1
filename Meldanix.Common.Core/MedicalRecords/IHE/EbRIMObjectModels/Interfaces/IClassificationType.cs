using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>An ebRIM classification of a registry object.</summary>
    public interface IClassificationType
    {
        string Name { get; }

        IEnumerable<IXmlAttribute> XmlAttributes { get; }

        IEnumerable<ISlot> Slots { get; }
    }
}
