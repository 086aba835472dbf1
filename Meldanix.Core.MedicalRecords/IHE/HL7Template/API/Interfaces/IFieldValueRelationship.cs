using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
    /// <summary>
    /// An HL7 template field as field value validation sees it: which field of which template, the
    /// keyword type it maps to and how many values it allows.
    /// </summary>
    public interface IFieldValueRelationship : ICardinality, IFieldData
    {
    }
}
