using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>An XML attribute of an ebRIM element.</summary>
    public interface IXmlAttribute
    {
        string Name { get; }

        string Value { get; }

        /// <summary>
        /// The attribute held the record's symbolic ID: it takes the UUID given to the new entry.
        /// </summary>
        void UpdateSymbolicId(ISymbolicIdRecord symbolicIdRecord);
    }
}
