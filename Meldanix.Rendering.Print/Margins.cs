/*
 * Holds the four page margins as Measurement values that are set once in the constructor and
 * read-only afterwards; PageLayout builds one per page and may swap sides for duplex printing.
 */
namespace Meldanix.Rendering.Print
{
    /// <summary>
    ///     An object holding all the margins
    /// </summary>
    public class Margins
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public Margins(Measurement marginTop, Measurement marginBottom, Measurement marginLeft, Measurement marginRight)
        {
            MarginTop = marginTop;
            MarginBottom = marginBottom;
            MarginLeft = marginLeft;
            MarginRight = marginRight;
        }

        public Measurement MarginTop { get; }

        public Measurement MarginBottom { get; }

        public Measurement MarginLeft { get; }

        public Measurement MarginRight { get; }
    }
}
