namespace Meldanix.Rendering.Print
{
    /// <summary>
    ///     Print settings
    /// </summary>
    public sealed class OutputSettings
    {
        /// <summary>
        ///     Number of rows to print a page as in a grid
        /// </summary>
        public int Rows { get; set; } = 1;

        /// <summary>
        ///     Number of columns to print a page as in a grid
        /// </summary>
        public int Columns { get; set; } = 1;

        /// <summary>
        ///     Page Size (width x height). Default is Letter
        /// </summary>
        public PageSize PageSize { get; set; } = new PageSize();

        /// <summary>
        ///     Page margin at the top of the page
        /// </summary>
        public Measurement MarginTop { get; set; } = Measurement.Inch(0.5);

        /// <summary>
        ///     Page margin at the bottom of the page
        /// </summary>
        public Measurement MarginBottom { get; set; } = Measurement.Inch(0.5);

        /// <summary>
        ///     Page margin at the left side of the page
        /// </summary>
        public Measurement MarginLeft { get; set; } = Measurement.Inch(0.5);

        /// <summary>
        ///     Page margin at the right side of the page
        /// </summary>
        public Measurement MarginRight { get; set; } = Measurement.Inch(0.5);

        /// <summary>
        ///     Space between the pages in a grid. This value is ignored if Rows and Columns are 1
        /// </summary>
        public Measurement GutterVertical { get; set; } = Measurement.Inch(0.5);

        /// <summary>
        ///     Space between the pages in a grid. This value is ignored if Rows and Columns are 1
        /// </summary>
        public Measurement GutterHorizontal { get; set; } = Measurement.Inch(0.5);
        
        /// <summary>
        ///     Multiplier for GutterVertical gutter space on top/bottom of each page, when header/footer are used.
        /// </summary>
        public double GutterAtTopAndBottom { get; set; } = 0.5;

        /// <summary>
        ///     Header settings
        /// </summary>
        public HeaderFooter Header { get; set; }

        /// <summary>
        ///     Footer settings
        /// </summary>
        public HeaderFooter Footer { get; set; }

        /// <summary>
        ///     Determines which corner the printing page starts in, and proceeds from.<br/>
        ///     For a Left to Right reading pattern, it should be top Left.<br/>
        ///     If it is set to right side, the pages will be flipped horizontally.
        /// </summary>
        public FlowDirection FlowDirection { get; set; } = FlowDirection.TopBottom_LeftRight;

        /// <summary>
        ///     Determines how Margins are applied in a duplex scheme
        /// </summary>
        public MarginDuplex MarginDuplexType { get; set; }

        /// <summary>
        ///     [Default: FALSE] Draw all the lines as black. This will cause all text to be converted
        ///     to be shown as a Bold text of the same font.
        /// </summary>
        public bool BlackAndWhite { get; set; }

        /// <summary>
        ///     Global notes settings
        /// </summary>
        public NotesSettings Notes { get; set; } = new NotesSettings();

        /// <summary>
        ///     Dots per inch.
        /// </summary>
        public double Dpi { get; set; } = 96;

        /// <summary>
        /// Reads the number as points, e.g. 36pt at 96 dpi is 0.5in and gives 48 pixels.
        /// </summary>
        public int ToPixel(double point)
        {
            return ToPixel(Measurement.Point(point));
        }

        /// <summary>
        /// A null measurement gives 0. The result is truncated toward zero, e.g. 10pt at 96 dpi is
        /// 13.33 and gives 13. At 300 dpi the default 0.5in margin gives 150. Every pixel value in
        /// PageLayout goes through here, so all of its rectangles follow Dpi.
        /// </summary>
        public int ToPixel(Measurement value)
        {
            if (value == null)
            {
                return 0;
            }

            return (int)value.ToPixel(Dpi);
        }
    }
}
