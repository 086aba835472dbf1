/*
 * Holds the settings for a document conversion, with defaults set in the constructor and every
 * property left open to change afterwards.
 */
using Aspose.Words.Saving;

using Meldanix.Rendering.Common;

namespace Meldanix.Rendering.Convertors
{
    public class ConversionProperties
    {
        public ConversionProperties()
        {
            Dpi = 200L;
            HtmlFormatOptions = HtmlFormatOptions.None;
            // Starts at -1 rather than the int default of 0.
            PageIndex = -1;
            ConvertingCSV = false;
            PrintSettings = null;
            // Reads the static configured offset once, so each instance keeps the value current
            // when it was created.
            TimezoneOffset = MailConversionTimeZoneOffsetConfiguration.TimezoneOffset;
        }

        /// <summary>
        /// Not set by the constructor, so it keeps the enum's default value.
        /// </summary>
        public PdfCompliance PdfCompliance { get; set; }
        public HtmlFormatOptions HtmlFormatOptions { get; set; }
        public HtmlCssMediaOptions HtmlCssMediaOptions { get; set; }
        public PrintSettings PrintSettings { get; set; }
        public int PageIndex { get; set; }
        public long Dpi { get; set; }
        public ImageColorMode ColorMode { get; set; }
        public bool ConvertingCSV { get; set; }
        public string PaperSize { get; set; }
        public bool IsMHT { get; set; }
        public long TimezoneOffset { get; set; }

        public long PageWidth { get; set; }
        public long PageHeight { get; set; }
    }
}
