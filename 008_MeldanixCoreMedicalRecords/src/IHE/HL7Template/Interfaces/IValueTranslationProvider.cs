namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces
{
    public interface IValueTranslationProvider
    {
        /// <summary>
        /// Looks up value in the translation table identified by tableID and reports whether a
        /// mapping was found.
        /// </summary>
        ITranslationResult Translate(long tableID, string value);
    }
}
