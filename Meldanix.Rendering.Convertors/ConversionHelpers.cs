using Aspose.Cells;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Pdf;
using Aspose.Slides;
using Aspose.Words;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using SelectPdf;
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Meldanix.Rendering.Convertors
{
    /// <summary>
    /// Converts print settings into Aspose page setup values measured in points (1/72 in).
    /// </summary>
    internal sealed class ConvertorUtilities
    {
        /// <summary>
        /// Conversion of inch -> pixel multiplier is (72 / 100)
        /// </summary>
        private const double INCH_TO_PIXEL_MULTIPLIER = 0.72;

        /// <summary>
        /// Conversion of millimiters -> pixel multiplier is (72 / 25.4)
        /// </summary>
        private const double MM_TO_PIXEL_MULTIPLIER = 2.834645669291339;

        /// <summary>
        /// Configures the printing properties on the provided document
        /// </summary>
        /// <param name="conversionProperties"p>
        /// Contains conversion properties that stipulate the resulting document's print settings.
        /// If null default print settings will be used.
        /// </param>
        /// <param name="document">Output paramenter. The document to update.</param>
        internal static void SetPrintingProperties(ConversionProperties conversionProperties, Aspose.Words.Document document)
        {
            // With no print settings at all, the document's own page setup is left unchanged.
            if (conversionProperties != null && conversionProperties.PrintSettings != null)
            {
                Aspose.Pdf.PageInfo pageInfo = GetAsposePageInfo(conversionProperties);
                // update the document section properties with margins from Print Settings
                foreach (Node child in document)
                {
                    // The cast assumes every direct child of the document is a Section, which
                    // holds for an Aspose.Words Document.
                    Section section = (Section)child;
                    section.PageSetup.TopMargin = pageInfo.Margin.Top;
                    section.PageSetup.BottomMargin = pageInfo.Margin.Bottom;
                    section.PageSetup.LeftMargin = pageInfo.Margin.Left;
                    section.PageSetup.RightMargin = pageInfo.Margin.Right;
                    section.PageSetup.Orientation = pageInfo.IsLandscape ? Aspose.Words.Orientation.Landscape : Aspose.Words.Orientation.Portrait;
                    section.PageSetup.PageHeight = pageInfo.Height;
                    section.PageSetup.PageWidth = pageInfo.Width;
                }
            }
        }

        private static Aspose.Pdf.PageInfo GetAsposePageInfo(ConversionProperties conversionProperties)
        {
            Aspose.Pdf.PageInfo pageinfo = new Aspose.Pdf.PageInfo();

            if (conversionProperties?.PrintSettings != null)
            {
                PrintSettings printSettings = conversionProperties.PrintSettings;
                // update the document section properties with margins from Print Settings
                pageinfo.Margin.Bottom = printSettings.BottomMargin * INCH_TO_PIXEL_MULTIPLIER;
                pageinfo.Margin.Left = printSettings.LeftMargin * INCH_TO_PIXEL_MULTIPLIER;
                pageinfo.Margin.Right = printSettings.RightMargin * INCH_TO_PIXEL_MULTIPLIER;
                pageinfo.Margin.Top = printSettings.TopMargin * INCH_TO_PIXEL_MULTIPLIER;

                // Only the value 1 means landscape; every other value is treated as portrait.
                pageinfo.IsLandscape = printSettings.Orientation == 1;
                ConvertorUtilities.GetPageDimensions(printSettings.PaperSize, pageinfo.IsLandscape, out double height, out double width);
                pageinfo.Width = width;
                pageinfo.Height = height;
            }
            else
            {
                pageinfo.Margin.Bottom = 0;
                pageinfo.Margin.Left = 0;
                pageinfo.Margin.Right = 0;
                pageinfo.Margin.Top = 0;
            }

            return pageinfo;
        }

        /// <summary>
        /// Converts a given PaperSize type to its corresponding
        /// height and width (in pixels). If the given page size is
        /// a landscape orientation, it will swap width and height.
        /// </summary>
        /// <param name="paperSize">PaperSize type</param>
        /// <param name="isLandscape">Whether the given type has landscape orientation</param>
        /// <param name="height">Calculated height</param>
        /// <param name="width">Calculated width</param>
        public static void GetPageDimensions(PaperSize paperSize, bool isLandscape, out double height, out double width)
        {
            /*
             * Mapped to 'Aspose.Pdf.PageSize' values, while converted to pixel widths/heights
             * Printer Paper Names mapped to corresponding values from:
             * https://docs.microsoft.com/en-us/dotnet/api/system.drawing.printing.papersize.papername?view=netframework-4.7.2#System_Drawing_Printing_PaperSize_PaperName
             * 
             */
            switch(paperSize)
            {
                // Unknown is treated as Letter, the same as the default branch.
                case PaperSize.Unknown:
                case PaperSize.LetterSmall: // LetterSmall portrait
                    width = PageSize.PageLetter.Width;
                    height = PageSize.PageLetter.Height;
                    break;

                case PaperSize.Letter: // Letter 8 1/2 x 11 in
                    width = PageSize.PageLetter.Width;
                    height = PageSize.PageLetter.Height;
                    break;

                case PaperSize.Tabloid: // Tabloid 11 x 17 in
                    width = PageSize.P11x17.Width;
                    height = PageSize.P11x17.Height;
                    break;

                case PaperSize.Ledger: // Ledger 17 x 11 in
                    width = PageSize.PageLedger.Width;
                    height = PageSize.PageLedger.Height;
                    break;

                case PaperSize.Legal: // Legal 8 1/2 x 14 in
                    width = PageSize.PageLegal.Width;
                    height = PageSize.PageLegal.Height;
                    break;

                case PaperSize.Statement: //Statement 5 1/2 x 8 1/2 in
                    width = 396;
                    height = 612;
                    break;

                case PaperSize.Executive: // Executive, 7 1/2 x 10 1/2 in
                    width = 522;
                    height = 756;
                    break;

                case PaperSize.A3: // A3 297 x 420 mm
                    width = PageSize.A3.Width;
                    height = PageSize.A3.Height;
                    break;

                case PaperSize.A4: // A4 210 x 297 mm
                    width = PageSize.A4.Width;
                    height = PageSize.A4.Height;
                    break;

                case PaperSize.A4Small: // A4 Small 210 x 297 mm
                    width = PageSize.A4.Width;
                    height = PageSize.A4.Height;
                    break;

                case PaperSize.A5: // A5 148 x 210 mm
                    // Millimetre sizes are converted with 72 / 25.4; for example 148 mm * 2.8346
                    // gives 419.53 points.
                    width = 419.52755905511816;
                    height = 595.2755905511812;
                    break;

                case PaperSize.B4: // B4 (JIS) 250 x 354 mm
                    width = 708.6614173228347;
                    height = 1003.464566929134;
                    break;

                case PaperSize.B5: // B5 (JIS) 182 x 257 mm
                    width = PageSize.B5.Width;
                    height = PageSize.B5.Height;
                    break;

                case PaperSize.Folio: // Folio 8 1/2 x 13 in
                    width = 612;
                    height = 936;
                    break;

                case PaperSize.Quatro: // Quatro 215 x 275 mm
                    width = 609.4488188976378;
                    height = 779.5275590551182;
                    break;

                case PaperSize.Standard10x14: // Standard 10 x 14 in
                    width = 720;
                    height = 1008;
                    break;

                case PaperSize.Standard11x17: // Standard 11 x 17 in
                    width = PageSize.P11x17.Width;
                    height = PageSize.P11x17.Height;
                    break;

                case PaperSize.Note: // Note 8 1/2 x 11 in
                    width = PageSize.PageLetter.Width;
                    height = PageSize.PageLetter.Height;
                    break;

                case PaperSize.Number9Envelope: // Number 9 Envelope 3 7/8 x 8 7/8 in
                    width = 279;
                    height = 639;
                    break;

                case PaperSize.Number10Envelope: // Number 10 Envelope 4 1/8 x 9 1/2 in
                    width = 297;
                    height = 684;
                    break;

                case PaperSize.Number11Envelope: // Number 11 Envelope 4 1/2 x 10 3/8 in
                    width = 324;
                    height = 747;
                    break;

                case PaperSize.Number12Envelope: // Number 12 Envelope 4 3/4 x 11 in
                    width = 342;
                    height = 792;
                    break;

                case PaperSize.Number14Envelope: // Number 14 Envelope 5 x 11 1/2 in
                    width = 360;
                    height = 828;
                    break;

                case PaperSize.CSheet: // C size sheet 17 x 22 in
                    width = 1224;
                    height = 1584;
                    break;

                case PaperSize.DSheet: // D size sheet 22 x 34 in
                    width = 1584;
                    height = 2448;
                    break;

                case PaperSize.ESheet: // E size sheet 34 x 44 in
                    width = 2448;
                    height = 3168;
                    break;

                case PaperSize.DLEnvelope: // DL Envelope 110 x 220 mm
                    width = 311.8110236220473;
                    height = 623.6220472440946;
                    break;

                case PaperSize.C5Envelope: // C5 Envelope 162 x 229 mm
                    width = 459.2125984251969;
                    height = 649.1338582677166;
                    break;

                case PaperSize.C3Envelope: // C3 Envelope 324 x 458 mm
                    width = 918.4251968503938;
                    height = 1298.2677165354332;
                    break;

                case PaperSize.C4Envelope: // C4 Envelope 229 x 324 mm
                    width = 649.1338582677166;
                    height = 918.4251968503938;
                    break;

                case PaperSize.C6Envelope: // C6 Envelope 114 x 162 mm
                    width = 323.1496062992126;
                    height = 459.2125984251969;
                    break;

                case PaperSize.C65Envelope: // C65 Envelope 114 x 229 mm
                    width = 323.1496062992126;
                    height = 649.1338582677166;
                    break;

                case PaperSize.B4Envelope: // B4 Envelope 250 x 353 mm
                    width = 708.6614173228347;
                    height = 1000.6299212598426;
                    break;

                case PaperSize.B5Envelope: // B5 Envelope 176 x 250 mm
                    width = 498.8976377952756;
                    height = 708.6614173228347;
                    break;

                case PaperSize.B6Envelope: // B6Envelope 176 x 125 mm
                    width = 498.8976377952756;
                    height = 354.33070866141736;
                    break;

                case PaperSize.Italy: //Italy Envelope 110 x 230 mm
                    width = 311.8110236220473;
                    height = 651.968503937008;
                    break;

                case PaperSize.MonarchEnvelope: //Monarch Envelope 3 7/8 x 7 1/2 in
                    width = 279;
                    height = 540;
                    break;

                case PaperSize.PersonalEnvelope: //6 3/4 Envelope 3 5/8 x 6 1/2 in
                    width = 261;
                    height = 468;
                    break;

                case PaperSize.USStandardFanfold: //US Std Fanfold 14 7/8 x 11 in
                    width = 1071;
                    height = 792;
                    break;

                case PaperSize.GermanStandardFanfold: //German Std Fanfold 8 1/2 x 12 in
                    width = 612;
                    height = 864;
                    break;

                case PaperSize.GermanLegalFanfold: //German Legal Fanfold 8 1/2 x 13 in
                    width = 612;
                    height = 936;
                    break;

                // default to letter
                default:
                    width = PageSize.PageLetter.Width;
                    height = PageSize.PageLetter.Height;
                    break;
            }

            // Page sizes are listed in portrait, so landscape swaps them; for example A4 at 595 x
            // 842 becomes 842 x 595.
            if (isLandscape)
            {
                double temp = width;
                width = height;
                height = temp;
            }
        }
    }

    /// <summary>
    /// Utility class to set Aspose/SelectPDF licenses
    /// from the Rendering.Convertors assembly.
    /// </summary>
    public class ConverterLicenseManager
    {
        /// <summary>
        /// Set only when every license has been applied; it stays false if any step throws.
        /// </summary>
        public static bool IsLicensed { get; private set; }

        private static string SELECT_PDF_KEY = "<SELECT_PDF_LICENSE_KEY>";

        /// <summary>
        /// Applies all product licenses from the Convertors assembly.
        /// </summary>
        public static void InitializeLicenses()
        {
            // License failures are logged, not rethrown, so conversion can still go ahead while
            // IsLicensed stays false.
            try
            {
                initializeAsposeLicense();
                initializeSelectPDFLicense();
                IsLicensed = true;
            }
            catch(Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Applies the Aspose license contained in the assembly.
        /// </summary>
        private static void initializeAsposeLicense()
        {
            Aspose.Words.License asposeLicense = new Aspose.Words.License();
            Aspose.Cells.License cellsLicense = new Aspose.Cells.License();
            Aspose.Slides.License solidLicense = new Aspose.Slides.License();
            Aspose.Pdf.License pdfLicense = new Aspose.Pdf.License();
            var assembly = Assembly.GetExecutingAssembly();

            var resourceName = "Meldanix.Rendering.Convertors.Licenses.Aspose.Total.Product.Family.lic";
            // One embedded license file serves every product. The stream is rewound after each
            // SetLicense because each call reads it to the end. If the resource is missing, the
            // stream is null and the first SetLicense call fails.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                asposeLicense.SetLicense(stream);
                stream.Seek(0, SeekOrigin.Begin);
                cellsLicense.SetLicense(stream);
                stream.Seek(0, SeekOrigin.Begin);
                solidLicense.SetLicense(stream);
                stream.Seek(0, SeekOrigin.Begin);
                pdfLicense.SetLicense(stream);
                stream.Seek(0, SeekOrigin.Begin);

                Aspose.Email.License license = new Aspose.Email.License();
                license.SetLicense(stream);
            }
        }

        /// <summary>
        /// Applies the SelectPDF license contained in the assembly.
        /// </summary>
        private static void initializeSelectPDFLicense()
        {
            GlobalProperties.LicenseKey = SELECT_PDF_KEY;
        }
    }

    /// <summary>
    /// Utility class that reads the MailConversionTimeZoneOffset configuration value
    /// </summary>
    internal static class MailConversionTimeZoneOffsetConfiguration
    {
        internal static readonly string MAILCONVERSION_TIMEZONEOFFSET;
        internal static readonly int EMPTY_OFFSET;

        static MailConversionTimeZoneOffsetConfiguration()
        {
            MAILCONVERSION_TIMEZONEOFFSET = "MailConversionTimeZoneOffset";
            // 20 lies outside the valid -14..+14 range, so it serves as the marker for "no offset
            // configured".
            EMPTY_OFFSET = 20;

            // Read once when the type is first used. An out-of-range value throws here, which
            // surfaces as a TypeInitializationException on every later access.
            TimezoneOffset = TimeZoneConversionOffsetSetting();
        }

        /// <summary>
        /// MailConversionTimeZoneOffset key of configuration file
        /// </summary>
        /// <remarks>
        /// When key contains a valid number between -14 and +14, it returns that value.
        /// A value outside that range throws; a value that is not a number returns 20.
        /// If key is not available in configuration file, It returns 20.
        /// </remarks>
        public static long TimezoneOffset { get; private set; }

        /// <summary>
        /// Get TimezoneOffset value from configuration
        /// </summary>
        /// <returns>Returns TimezoneOffset value else 20</returns>
        internal static long TimeZoneConversionOffsetSetting()
        {
            try
            {
                string fconfig = ConfigurationManager.AppSettings.Get(MAILCONVERSION_TIMEZONEOFFSET);
                if (!string.IsNullOrEmpty(fconfig))
                {
                    long timezoneValue = EMPTY_OFFSET;
                    // Values that do not parse, such as "+5h", give the marker value instead of
                    // throwing; only parseable numbers outside -14..+14 throw.
                    if (long.TryParse(fconfig, out timezoneValue))
                    {
                        if (timezoneValue > 14 || timezoneValue < -14)
                        {
                            throw new ArgumentOutOfRangeException(MAILCONVERSION_TIMEZONEOFFSET, "Invalid offset specified");
                        }
                        else
                        {
                            return timezoneValue;
                        }
                    }
                    else
                    {
                        return EMPTY_OFFSET;
                    }
                }
                else
                {
                    return EMPTY_OFFSET;
                }
            }
            catch (ConfigurationErrorsException)
            {
                return EMPTY_OFFSET;
            }
        }

        /// <summary>
        /// This method replaces date header and time with Regional format and time zone 
        /// offset is appended with it.
        /// </summary>
        /// <param name="timeZoneOffset">The time offset value</param>
        /// <returns>Returns a time format string</returns>
        public static string GetRegionalDateTimeString(string timeZoneOffset)
        {
            System.Globalization.CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The pattern follows the current thread's culture, so the same message renders
            // differently depending on the calling thread. For example, under en-US it is "dddd,
            // MMMM d, yyyy h:mm tt" followed by the offset.
            return cultureInfo.DateTimeFormat.LongDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern + " " + timeZoneOffset;
        }

        /// <summary>
        /// Change default headers for email headers
        /// </summary>
        /// <param name="options">Represents class that holds options of mhtml format.</param>
        /// <param name="timeZoneOffset">The timeZoneOffset value</param>
        /// <returns>Returns updated options</returns>
        public static MhtSaveOptions LocalizeMessageHeadersAndDate(MhtSaveOptions options, string timeZoneOffset)
        {
            // Header templates must be written for the replacements below to appear in the output.
            options.MhtFormatOptions = MhtFormatOptions.WriteHeader;
            // Each template is looked up by key and throws if Aspose does not provide that key.
            // Replace swaps every occurrence of the English word in the template, not only the
            // label.
            options.FormatTemplates["Subject"] = options.FormatTemplates["Subject"]
                .Replace("Subject", CapitalizeHeaderName(Meldanix.Localization.Strings.GetString("STR_MAIL_SUBJECT")));
            options.FormatTemplates["To"] = options.FormatTemplates["To"]
                .Replace("To", CapitalizeHeaderName(Meldanix.Localization.Strings.GetString("STR_MAIL_TO")));
            options.FormatTemplates["Cc"] = options.FormatTemplates["Cc"]
                .Replace("Cc", CapitalizeHeaderName(Meldanix.Localization.Strings.GetString("STR_UC_CUSTINFO_CC")));
            options.FormatTemplates["Bcc"] = options.FormatTemplates["Bcc"]
                .Replace("Bcc", CapitalizeHeaderName(Meldanix.Localization.Strings.GetString("STR_MAIL_BCC")));
            options.FormatTemplates["From"] = options.FormatTemplates["From"]
                .Replace("From", CapitalizeHeaderName(Meldanix.Localization.Strings.GetString("STR_MAIL_FROM")));
            options.FormatTemplates["Sent"] = options.FormatTemplates["Sent"]
                .Replace("Sent", CapitalizeHeaderName(Meldanix.Localization.Strings.GetString("STR_RC_SENT")));
            options.FormatTemplates["DateTime"] = GetRegionalDateTimeString(timeZoneOffset);
            return options;
        }

        /// <summary>
        /// Make the first letter of the input string capitalized.
        /// </summary>
        /// <param name="headerName">The input string</param>
        /// <returns>Returns the string with the first letter capitalized.</returns> 
        private static string CapitalizeHeaderName(string headerName)
        {
            string headerStr = string.Empty;
            // A null headerName passes this check and then throws on ToCharArray; an empty name
            // gives an empty label.
            if (headerName != string.Empty)
            {
                char[] tempArray = headerName.ToCharArray();
                tempArray[0] = char.ToUpperInvariant(tempArray[0]);
                headerStr = new string(tempArray);
            }
            return headerStr;
        }
    }

    /// <summary>
    /// Margins are in hundredths of an inch; Orientation 1 means landscape.
    /// </summary>
    public class PrintSettings
    {
        public long BottomMargin { get; set; }

        public long LeftMargin { get; set; }

        public long RightMargin { get; set; }

        public long TopMargin { get; set; }

        public long Orientation { get; set; }

        public PaperSize PaperSize { get; set; }
    }
}
