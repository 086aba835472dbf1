using Meldanix.Drawing;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Meldanix.FullText
{
    /// <summary>
    /// Turns hit coordinates into highlight markups and a page stream into the list the redaction
    /// renderer burns them into.
    /// </summary>
    internal static class MarkupExtensions
    {
        // A COLORREF (0x00BBGGRR): yellow.
        private const long HighlightColor = 0x0000FFFF;

        internal static IImageModification GetMarkupHighlight(this Rectangle location)
        {
            var modification = ImageModification.GetModification();
            modification.Properties.Page = 1;
            modification.Properties.Metric = RedactionMetric.Pixels;
            modification.Properties.Flavor = RedactionFlavor.Highlight;
            modification.Properties.MarkupColor = HighlightColor;
            modification.Properties.Location = location;
            return modification;
        }

        internal static List<IImageModifications> GetMarkupList(this Stream pageStream, List<IImageModification> highlights)
        {
            return new List<IImageModifications> { ImageModifications.GetModifications(1, pageStream, highlights) };
        }
    }
}
