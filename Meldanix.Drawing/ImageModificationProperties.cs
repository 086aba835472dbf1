using System.Drawing;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Properties of an <see cref="IImageModification"/>.
    /// </summary>
    public class ImageModificationProperties
    {
        /// <summary>
        /// True to indicate that the arrow head is at the originating end of the line.
        /// Used with the <see cref="RedactionFlavor.MarkupArrow"/> flavor.
        /// </summary>
        public bool Backwards { get; set; }

        /// <summary>
        /// The page in the document to apply the modification.
        /// </summary>
        public long Page { get; set; }

        /// <summary>
        /// The metric for the location rectangle for the modification, if applicable.
        /// </summary>
        public RedactionMetric Metric { get; set; }

        /// <summary>
        /// The redaction flavor.
        /// </summary>
        public RedactionFlavor Flavor { get; set;  }

        /// <summary>
        /// A value indicating whether this is an actual redaction (as opposed to markup).
        /// </summary>
        /// <remarks>
        /// This cannot be set manually, the type of redaction or markup must be established in order
        /// to determine whether the <see cref="ImageModificationProperties"/> object is a redaction.
        /// </remarks>
        public bool IsRedaction
        {
            get
            {
                // FromDB forces true whatever the flavor. This also keeps the renderer from
                // halving the rectangle, and it counts toward the redactions that trigger bitonal
                // dithering.
                if (FromDB)
                {
                    return true;
                }
                // Only the black and white redaction flavors count. ColorRectangle and every
                // markup flavor do not.
                return RedactionFlavor.RedactionBlack == Flavor || RedactionFlavor.RedactionWhite == Flavor;
            }
        }

        /// <summary>
        /// Should be only set true if we are in custom code and we know this modification is from db and all reads will
        /// Be full sized sizes and not compensate for 1bpp images if anything. This will be used by us in the ClientObject
        /// </summary>
        public bool FromDB { get; set; }
        /// <summary>
        /// For highlight modifications only.
        /// </summary>
        public bool IsOpaque { get; set; }

        /// <summary>
        /// Like a redaction, a document mask keeps full-size coordinates in the renderer whatever
        /// the page bit depth.
        /// </summary>
        public bool IsDocumentMask { get; set; }

        /// <summary>
        /// Separate from the MarkupHighlight flavor. When set, the renderer keeps full-size
        /// coordinates.
        /// </summary>
        public bool IsHighlight { get; set; }

        /// <summary>
        /// Determines whether this modification requires a location be set.
        /// </summary>
        public bool NeedsLocation
        {
            // Bitmap is the only flavor reported as needing no location, yet the renderer still
            // throws without one. The bitmap factory supplies a zero-sized rectangle for this.
            get { return Flavor != RedactionFlavor.Bitmap; }
        }

        /// <summary>
        /// A value indicating whether the shape of the modification is filled.
        /// </summary>
        /// <remarks>
        /// For ellipses and rectangles.
        /// </remarks>
        public bool IsFilled { get; set; }

        /// <summary>
        /// Nullable rectangle for the location. This must be specified for all flavors except
        /// <see cref="RedactionFlavor.Bitmap"/>, which cannot change its size.
        /// </summary>
        public Rectangle? Location { get; set; }

        /// <summary>
        /// Font settings for the modification, in cases where fonts are required.
        /// </summary>
        public FontSettings Font
        {
            // The getter always returns a new default FontSettings. Read the MarkupTextFont*
            // properties for the values actually set.
            get { return new FontSettings(); }
            set 
            {
                // Flattens the font into the MarkupTextFont* properties. Height, width, escapement
                // and weight are cast to int, quality is cast to byte, and boolean styles become 1
                // or 0. MarkupTextFontColor is not set here.
                MarkupTextFontCharSet = value.Charset;
                MarkupTextFontClipPrecision = value.ClipPrecision;
                MarkupTextFontEscapement = (int)value.Escapement;
                MarkupTextFontHeight = (int)value.Height;
                MarkupTextFontItalic = (byte)(value.Italics ? 1 : 0);
                MarkupTextFontName = value.FaceName;
                MarkupTextFontOrientation = value.Orientation;
                MarkupTextFontOutPrecision = value.OutPrecision;
                MarkupTextFontPitchAndFamily = value.PitchAndFamily;
                MarkupTextFontQuality = (byte)value.Quality;
                MarkupTextFontStrikeout = (byte)(value.Strikeout ? 1 : 0);
                MarkupTextFontUnderline = (byte)(value.Underline ? 1 : 0);
                MarkupTextFontWeight = (int)value.Weight;
                MarkupTextFontWidth = (int)value.Width;
            }
        }

        /// <summary>
        /// Pen width, used in markup flavors.
        /// </summary>
        public int PenWidth { get; set; }

        /// <summary>
        /// Pen style, used in markup flavors.
        /// </summary>
        public int PenStyle { get; set; }

        /// <summary>
        /// Color, used in markup flavors.
        /// </summary>
        public long MarkupColor { get; set; }
        /// <summary>
        /// Text string, used in markup flavors.
        /// </summary>
        public string? MarkupText { get; set; }

        /// <summary>
        /// The revision number to display for revision markup type.
        /// </summary>
        public string? MarkupRevision { get; set; }
        /// <summary>
        /// Font face name, used in markup flavors.
        /// </summary>
        public string? MarkupTextFontName { get; set; }

        /// <summary>
        /// The horizontal dots-per-inch of the source document this modification is placed on
        /// </summary>
        public double? DocDpiX { get; set; }

        /// <summary>
        /// The vertical dots-per-inch of the source document this modification is placed on
        /// </summary>
        public double? DocDpiY { get; set; }

        /// <summary>
        /// Font color, used in markup flavors.
        /// </summary>
        public int MarkupTextFontColor { get; set; }

        /// <summary>
        /// Font height, used in markup flavors.
        /// </summary>
        public int MarkupTextFontHeight { get; set; }

        /// <summary>
        /// Font weight, used in markup flavors.
        /// </summary>
        public int MarkupTextFontWeight { get; set; }

        /// <summary>
        /// Font italic setting, used in markup flavors.
        /// </summary>
        public byte MarkupTextFontItalic { get; set; }

        /// <summary>
        /// Font strikeout setting, used in markup flavors.
        /// </summary>
        public byte MarkupTextFontStrikeout { get; set; }

        /// <summary>
        /// Font underline setting, used in markup flavors.
        /// </summary>
        public byte MarkupTextFontUnderline { get; set; }

        /// <summary>
        /// Font width, used in markup flavors.
        /// </summary>
        public int MarkupTextFontWidth { get; set; }

        /// <summary>
        /// Font escapement, used in markup flavors.
        /// </summary>
        public int MarkupTextFontEscapement { get; set; }

        /// <summary>
        /// Font orientation, used in markup flavors.
        /// </summary>
        public int MarkupTextFontOrientation { get; set; }

        /// <summary>
        /// Font character set, used in markup flavors.
        /// </summary>
        public byte MarkupTextFontCharSet { get; set; }

        /// <summary>
        /// Font output precision, used in markup flavors.
        /// </summary>
        public byte MarkupTextFontOutPrecision { get; set; }

        /// <summary>
        /// Font clip precision, used in markup flavors.
        /// </summary>
        public byte MarkupTextFontClipPrecision { get; set; }

        /// <summary>
        /// Font quality, used in markup flavors.
        /// </summary>
        public byte MarkupTextFontQuality { get; set; }

        /// <summary>
        /// Font pitch and family, used in markup flavors.
        /// </summary>
        public byte MarkupTextFontPitchAndFamily { get; set; }
    }
}
