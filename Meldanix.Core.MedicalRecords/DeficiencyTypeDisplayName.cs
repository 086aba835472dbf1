namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The name under which a deficiency's type is shown (ExtensionMethods.GetDeficiencyTypeDisplayName
    /// maps each DeficiencyType to one; a note splits into Note and PhysicianNote). The serializers
    /// hand the value on as a number.
    /// </summary>
    public enum DeficiencyTypeDisplayName
    {
        Abstract,
        EditAndCorrection,
        AbstractEditAndCorrection,
        DualDictation,
        Note,
        PhysicianNote,
        NoteElectronic,
        DuplicateDocument,
        ToBeSigned,
        ToBeCosigned,
        SignatureComplete,
        Corrections,
        Deficient,
        Signature,
        Condensed,
        Expanded
    }
}
