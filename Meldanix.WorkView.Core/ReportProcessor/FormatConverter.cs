/*
 * Converts an HTML stream into the requested target file type, using the converter registered for
 * the HTML file type of the session's data source. When the constructor gets no conversion
 * properties, ConvertHTMLStream builds them on its first call: semantic HTML output and page
 * settings seeded from print format 1. Report global variables then override the margins,
 * orientation and paper size. The built properties are kept on the instance, so later calls reuse
 * them and never reread those variables. Two static helpers copy between bytes and chars one to
 * one, with no text encoding.
 */
using System;
using System.Text;
using Meldanix.Logging;
using Meldanix.Rendering.Convertors;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    using System.IO;

    /// <summary>
    /// Converts a Word HTML document to a PDF, format for native printing
    /// </summary>
    internal class FormatConverter
    {
        /// <summary>
        /// The session is taken from the report processor, so the print format lookup and the file
        /// type lookup both use that processor's data source.
        /// </summary>
        public FormatConverter(ReportProcessor rptProcessor, TargetFileType fileType, Rendering.Convertors.ConversionProperties renderOptions = null)
        {
            this.RenderOptions = renderOptions;
            Session = rptProcessor.Session;
            TargetFileType = fileType;
            this.ReportProcessor = rptProcessor;
        }

        /// <summary>
        /// Null until ConvertHTMLStream builds it, unless the caller supplied it; once set it is
        /// never rebuilt.
        /// </summary>
        private Rendering.Convertors.ConversionProperties RenderOptions { get; set; }

        private ISession Session { get; set; }
        private TargetFileType TargetFileType { get; set; }
        private ReportProcessor ReportProcessor { get; set; }

        /// <summary>
        /// Converts a Word HTML stream to the target file type.
        /// </summary>
        /// <param name="templateData">The template data.</param>
        /// <returns>Stream.</returns>
        public Stream ConvertHTMLStream(Stream templateData)
        {
            // Null or empty input gives an empty stream instead of an error; reading Length needs
            // a stream that supports seeking.
            if (templateData == null || templateData.Length == 0L)
                return new MemoryStream();

            if (RenderOptions == null)
            {
                // Set the output options
                RenderOptions = new ConversionProperties();
                RenderOptions.HtmlFormatOptions = HtmlFormatOptions.SemanticHtml;
                // A newly built ConversionProperties is used as it is if it already has print
                // settings; print format 1 is looked up only when it has none.
                Meldanix.Rendering.Convertors.PrintSettings pageSettings = RenderOptions.PrintSettings;
                if (pageSettings == null)
                {
                    int initialPrintFormatID = 1;
                    Meldanix.Core.PrintFormat printFormat = (Meldanix.Core.PrintFormat.GetPrintFormats(Session.DataSourceName)).Find(initialPrintFormatID);
                    pageSettings = new Meldanix.Rendering.Convertors.PrintSettings();
                    pageSettings.BottomMargin = printFormat.BottomMargin;
                    pageSettings.LeftMargin = printFormat.LeftMargin;
                    pageSettings.Orientation = printFormat.Orientation;
                    pageSettings.PaperSize = printFormat.PaperSize;
                    pageSettings.RightMargin = printFormat.RightMargin;
                    pageSettings.TopMargin = printFormat.TopMargin;
                    RenderOptions.PrintSettings = pageSettings;
                }

                Variable tempPageOption;
                if ((tempPageOption = ReportProcessor.GetGlobalVariable("_MarginTop")) != null)
                {
                    // Margin variables are scaled by 100 and rounded to a long, so "0.75" becomes
                    // 75; a value that does not parse as a number throws FormatException.
                    pageSettings.TopMargin = Convert.ToInt64(Convert.ToDouble(tempPageOption.Value) * 100.0);
                }

                if ((tempPageOption = ReportProcessor.GetGlobalVariable("_MarginBottom")) != null)
                {
                    pageSettings.BottomMargin = Convert.ToInt64(Convert.ToDouble(tempPageOption.Value) * 100.0);
                }

                if ((tempPageOption = ReportProcessor.GetGlobalVariable("_MarginLeft")) != null)
                {
                    pageSettings.LeftMargin = Convert.ToInt64(Convert.ToDouble(tempPageOption.Value) * 100.0);
                }

                if ((tempPageOption = ReportProcessor.GetGlobalVariable("_MarginRight")) != null)
                {
                    pageSettings.RightMargin = Convert.ToInt64(Convert.ToDouble(tempPageOption.Value) * 100.0);
                }

                if ((tempPageOption = ReportProcessor.GetGlobalVariable("_Landscape")) != null)
                {
                    // Orientation is 1 only when the normalized literal is "1", otherwise 0.
                    pageSettings.Orientation = WorkViewUtility.NormalizeBooleanLiteral(tempPageOption.Value) == "1" ? 1 : 0;
                }

                if ((tempPageOption = ReportProcessor.GetGlobalVariable("_PaperSize")) != null)
                {
                    // The variable's text is parsed as a PaperSize name by ConvertPaperSizeString.
                    pageSettings.PaperSize = ConvertPaperSizeString(tempPageOption.Value.ToString());
                }
            }

            try
            {
                Meldanix.Core.FileType fileType = Meldanix.Core.FileType.FromID(Session.DataSourceName, FileTypes.HTML);
                IConverter converter = ConverterFactory.GetConverter(fileType.DisplayType, fileType.FileTypeID);
                // The license is checked after the converter is resolved; when unlicensed, an
                // error is logged and an empty stream is returned instead of throwing.
                if (!ConverterLicenseManager.IsLicensed)
                {
                    ErrorViewerWriter.Write(0, "Missing or invalid Aspose license found. Please contact tech support.", Microsoft.Extensions.Logging.LogLevel.Error);
                    return new MemoryStream();
                }
                return converter.ConvertTo(templateData, TargetFileType, RenderOptions);
            }
            catch (Exception)
            {
                // Any failure from the lookups or the conversion reaches the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Each byte becomes the char with the same code, 0 to 255. ctr limits how many are copied
        /// and -1 means all, so ctr 3 on five bytes appends the first three and ctr 0 appends none.
        /// Any other negative ctr also copies everything, because the countdown never reaches zero.
        /// </summary>
        public static void AppendByteArrayAsString(StringBuilder sb, byte[] source, long ctr = -1)
        {
            var charsToCopy = ctr == -1 ? source.Length : ctr;
            foreach (var ch in source)
            {
                if (charsToCopy-- == 0)
                    break;
                sb.Append((char) ch);
            }
        }

        /// <summary>
        /// Keeps only the low 8 bits of each char, so the result has one byte per char: 'é'
        /// (U+00E9) gives 0xE9, and '€' (U+20AC) gives 0xAC.
        /// </summary>
        public static byte[] UTF8StringAsByteArray(string source)
        {
            var charsToCopy = source.Length;
            var utf8Bytes = new byte[charsToCopy];
            var x = 0;
            foreach (var ch in source)
            {
                if (charsToCopy-- == 0)
                    break;
                utf8Bytes[x++] = (byte) ch; // simple conversion, not handling high-bit sources
            }

            return utf8Bytes;
        }

        /// <summary>
        /// Letter is returned only for a null or empty string. When Enum.TryParse fails it sets the
        /// result to default(PaperSize). The parse is case-sensitive, and a numeric string such as
        /// "5" is accepted as that enum value.
        /// </summary>
        private static PaperSize ConvertPaperSizeString(string strPaperSize)
        {
            PaperSize paperSize = PaperSize.Letter;
            if (StringUtils.IsNotNullOrEmpty(strPaperSize))
            {
                Enum.TryParse(strPaperSize, out paperSize);
            }
            return paperSize;
        }
    }
}
