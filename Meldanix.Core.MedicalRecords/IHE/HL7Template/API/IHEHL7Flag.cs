using System;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API
{
    /// <summary>
    /// Flags of an IHE HL7 template field (IHEHL7Field.Flags).
    /// </summary>
    [Flags]
    public enum IHEHL7Flag : long
    {
        RepositoryFieldDisabled = 0x1,
        RepositoryUseKeyword = 0x2,
        SearchUsingStaticValue = 0x4,
        SourceFielDisabled = 0x8,
        SourceUseKeyword = 0x10,
        SourceUseStaticValue = 0x20,
        IheHL7FieldValueRequiredToBuild = 0x40,
        ContainsPatientId = 0x80
    }
}
