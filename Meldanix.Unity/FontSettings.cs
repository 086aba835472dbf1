using System.Drawing;

namespace Meldanix.Unity
{
    /// <summary>
    /// The font of a text markup redaction: face, size in points, colour and style.
    /// </summary>
    public sealed class FontSettings
    {
        public bool Bold { get; set; }

        public Color Color { get; set; }

        public bool Italic { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The size in points.
        /// </summary>
        public long Size { get; set; }

        public bool Strikeout { get; set; }

        public bool Underline { get; set; }

        /// <summary>
        /// The colour in the Win32 RGB form the server reads.
        /// </summary>
        internal int ColorRgb
        {
            get { return ColorTranslator.ToWin32(Color); }
        }
    }
}
