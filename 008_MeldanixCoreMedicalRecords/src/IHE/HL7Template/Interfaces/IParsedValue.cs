using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces
{
    /// <summary>
    /// A value parsed from an HL7 message, paired with the repository field it was read for.
    /// </summary>
    internal interface IParsedValue
    {
        IRepositoryField RepositoryField { get; }
        string Value { get; }
    }
}
