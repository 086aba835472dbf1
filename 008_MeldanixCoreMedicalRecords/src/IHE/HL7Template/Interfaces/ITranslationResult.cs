namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces
{
    /// <summary>
    /// Outcome of a table lookup; Value is meaningful as a translation only when ValueTranslated is
    /// true.
    /// </summary>
    public interface ITranslationResult
    {
        bool ValueTranslated { get; }
        string Value { get; }
    }
}
