/*
 * Describes an envelope-document link by both IDs. For example, EnvelopeID 4 and DocumentID 90
 * give "Envelope: 4, Document: 90".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class EnvelopeDocumentConverter : GenericConverter<EnvelopeDocument>
    {
        protected override string GenerateFormattedDescriptionString(EnvelopeDocument value, CultureInfo culture)
        {
            return string.Format(culture, "Envelope: {0}, Document: {1}", value.EnvelopeID, value.DocumentID);
        }
    }
}
