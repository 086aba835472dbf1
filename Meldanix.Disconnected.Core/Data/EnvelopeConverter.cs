/*
 * Shows an envelope as its Name alone when GenericConverter converts it to a string, ignoring the
 * culture.
 */
using Meldanix.Disconnected.Core.Data;
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class EnvelopeConverter : GenericConverter<Envelope>
    {
        protected override string GenerateFormattedDescriptionString(Envelope value, CultureInfo culture)
        {
            return value.Name;
        }
    }
}
