using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>An XML attribute of an ebRIM element, as the rules build it.</summary>
    public class XmlAttributeModel : IXmlAttribute
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public void UpdateSymbolicId(ISymbolicIdRecord symbolicIdRecord)
        {
            Value = symbolicIdRecord.NewEntryUUID;
        }
    }
}
