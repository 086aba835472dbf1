using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
    /// <summary>
    /// Internal implementation of the <see cref="IEscaper"/> interface for escaping values in healthcare parent record objects.
    /// </summary>
    internal sealed class SourceEscaper : IEscaper
    {
        /// <inheritdoc />
        public string EscapeValue(string value)
        {
            // Uses the source escaping rules for parent record objects, as opposed to
            // RepositoryEscaper.
            return Escaper.SourceEscapeValue(value);
        }
    }
}
