/*
 * Picks and runs a converter that turns a document stream into PDF, TIFF, HTML or DOCX output.
 * GetConverter first consults FCSSettings: when a well-formed absolute service URL is configured,
 * every request goes to FCSConverter, which sends the stream and a dictionary of options to a
 * remote client. Otherwise a switch on display type, then file type, selects a local converter
 * built on Aspose Words, Cells, Slides, Email or Pdf, or on SelectPdf. The local converters write
 * into a temporary file stream that deletes itself on close. Each converter derives from
 * Converter, whose ConvertTo and GetPageCount check the license, save and restore the caller's
 * stream position, and delegate to the abstract performConversion and getPageCount. Subclass
 * helpers read the target type, properties and output stream from fields, so performConversion
 * must set those fields before calling any helper.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Configuration;

using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Loading;
using Aspose.Words.Saving;

using Meldanix.Logging;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Rendering.Common;
using Microsoft.Extensions.Logging;
using MhtFormatOptions = Aspose.Email.MhtFormatOptions;
using MhtSaveOptions = Aspose.Email.MhtSaveOptions;
using PdfSaveOptions = Aspose.Words.Saving.PdfSaveOptions;
using PdfWebPageHtmlLoadOptions = Aspose.Pdf.MhtLoadOptions;

namespace Meldanix.Rendering.Convertors
{
    /// <summary>
    /// Holds the static factory methods and the nested converter classes. The static constructor
    /// builds one logger, named "Convertors", on a provider created with EVENT_SOURCE and
    /// LogLevel.Debug. Every nested converter logs its failures through Logger.
    /// </summary>
    public sealed class ConverterFactory
    {
        private const string EVENT_SOURCE = "Meldanix Rendering Convertors";
        /// <summary>
        /// These are the URI prefixes of the only images the Word HTML loader accepts. They are
        /// assigned in the static constructor and matched case-insensitively by
        /// HandleResourceLoading.
        /// </summary>
        private static readonly string RESOURCE_PREFIX_CID;
        private static readonly string RESOURCE_PREFIX_DATA;

        /// <summary>
        /// This width and height are given to image shapes whose image data has a zero width or
        /// height. Such a shape then keeps a small visible box instead of collapsing. It is applied
        /// in isImageBlocked.
        /// </summary>
        private const Int32 BLOCKED_IMAGE_WIDTH = 16; // pixels
        private const Int32 BLOCKED_IMAGE_HEIGHT = 17; // pixels

        /// <summary>
        /// A PrintSettings.Orientation equal to this value selects landscape, both in the SelectPdf
        /// options and in the service options. HTMLConverter treats any other value as portrait,
        /// and FCSConverter sends no orientation key for it.
        /// </summary>
        private const Int64 LANDSCAPE_ORIENTATION = 1;

        public static ILogger Logger { get; private set; }

        static ConverterFactory()
        {
            RESOURCE_PREFIX_CID = "cid:";
            RESOURCE_PREFIX_DATA = "data:";

            // The logger is created once, the first time the class is used. The converters log
            // exceptions through it and return null instead of rethrowing.
            LoggerFactory loggerFactory = new LoggerFactory();
            loggerFactory.AddProvider(new MeldanixEventLogProvider(EVENT_SOURCE, LogLevel.Debug));
            Logger = loggerFactory.CreateLogger("Convertors");
        }

        /// <summary>
        /// Gets the converter.
        /// </summary>
        /// <param name="displayType">Display type.</param>
        /// <param name="fileType">File type.</param>
        /// <returns>Converter</returns>
        public static IConverter GetConverter(DisplayType displayType, FileTypes fileType)
        {
            // The service check comes first. When FCS is configured, every display and file type
            // combination goes to FCSConverter, including combinations the local switch below
            // would reject with an exception.
            if (FCSSettings.UseFCS)
            {
                return new FCSConverter(displayType, fileType);
            }

            // Word, Html and EmailMessage display types choose the converter from the display type
            // alone. Office, PowerPoint and Email also look at the file type. For example, Office
            // with Excel gives ExcelConverter, and Email with Rtf gives WordConverter.
            switch (displayType)
            {
                case DisplayType.Word:
                    return new WordConverter(displayType, fileType);
                case DisplayType.Html:
                    return new HTMLConverter(displayType, fileType);
                case DisplayType.EmailMessage:
                    return new EmailConverter(displayType, fileType);
                case DisplayType.Office:
                case DisplayType.PowerPoint:
                case DisplayType.Email:
                    switch (fileType)
                    {
                        case FileTypes.Word:
                        case FileTypes.Rtf:
                            return new WordConverter(displayType, fileType);
                        case FileTypes.Excel:
                            return new ExcelConverter(displayType, fileType);
                        case FileTypes.PowerPoint:
                            return new PowerPointConverter(displayType, fileType);
                        case FileTypes.Email:
                            return new EmailConverter(displayType, fileType);
                        default:
                            break;
                    }

                    // This break leaves both switches. A file type not handled under these three
                    // display types therefore reaches the same exception as an unhandled display
                    // type.
                    break;
            }

            // Audio, Graphics, Media and Pdf display types have no local converter and end here,
            // even though CanConvertTo returns true for them.
            throw new Exception("The specified type cannot be converted");
        }

        /// <summary>
        /// Only Image and PDF targets can return true; any other target returns false. FCSSettings
        /// is not consulted, so the answer does not depend on whether the service is in use.
        /// </summary>
        public static Boolean CanConvertTo(DisplayType display, FileTypes fileType, FileTypes targetType)
        {
            switch (targetType) 
            {
                case FileTypes.Image:
                    return canConvertToImage(display, fileType);
                case FileTypes.PDF:
                    return canConvertToPDF(display, fileType);
                default:
                    return false;  // Don't know how to convert to targetType
            }
        }


        /// <summary>
        /// Six display types are accepted whatever the file type. Office, PowerPoint and Email need
        /// one of the five listed file types: for example, (Office, Excel) gives true.
        /// DisplayType.Word is not listed, so it gives false here even though GetConverter handles
        /// it.
        /// </summary>
        private static bool canConvertToPDF(DisplayType dt, FileTypes ft) 
        {
            switch (dt)
            {
                case DisplayType.Audio:
                case DisplayType.Html:
                case DisplayType.Graphics:
                case DisplayType.Media:
                case DisplayType.Pdf:
                case DisplayType.EmailMessage:
                    return true;
                case DisplayType.Office:
                case DisplayType.PowerPoint:
                case DisplayType.Email:
                    switch (ft)
                    {
                        case FileTypes.PowerPoint:
                        case FileTypes.Rtf:
                        case FileTypes.Word:
                        case FileTypes.Excel:
                        case FileTypes.Email:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// This is the same table as canConvertToPDF, case for case. A change meant for both
        /// targets has to be made in both methods.
        /// </summary>
        private static bool canConvertToImage(DisplayType dt, FileTypes ft)
        {
            switch (dt)
            {
                case DisplayType.Audio:
                case DisplayType.Html:
                case DisplayType.Graphics:
                case DisplayType.Media:
                case DisplayType.Pdf:
                case DisplayType.EmailMessage:
                    return true;
                case DisplayType.Office:
                case DisplayType.PowerPoint:
                case DisplayType.Email:
                    switch (ft)
                    {
                        case FileTypes.PowerPoint:
                        case FileTypes.Rtf:
                        case FileTypes.Word:
                        case FileTypes.Excel:
                        case FileTypes.Email:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// The service settings are read once, in the static constructor, the first time any member
        /// is touched. UseFCS is a public field that checkFCSSettingInConfig can refresh later; a
        /// refresh also overwrites FCSBaseUrl when the new URL is valid.
        /// </summary>
        public static class FCSSettings
        {
            /// <summary>
            /// This is the lower bound for HttpTimeoutInMs; a shorter configured httpRuntime
            /// timeout is raised to it.
            /// </summary>
            private const Int32 DEFAULT_EXECUTION_TIMEOUT_MS = 100000; // 100 seconds
            /// <summary>
            /// This appSettings key holds the service base URL. A missing or empty value leaves the
            /// service off.
            /// </summary>
            private const string MELDANIX_FCS_URL_KEY = "MeldanixFCSBaseURL";
            public static string FCSBaseUrl { get; private set; }
            public static Int32 HttpTimeoutInMs { get; private set; }
            public static Boolean UseFCS;
            /// <summary>
            /// The method is public so the setting can be re-read at run time. GetConverter reads
            /// UseFCS again on every call.
            /// </summary>
            public static void checkFCSSettingInConfig()
            {
                UseFCS = useFileConversionService();
            }

            static FCSSettings()
            {
                checkFCSSettingInConfig();
                checkHttpTimeoutInConfig();
            }

            private static void checkHttpTimeoutInConfig()
            {
                // The execution timeout of the httpRuntime section is taken in milliseconds. For
                // example, 300 seconds gives 300000, which wins over the 100000 floor, while 30
                // seconds gives 30000 and is raised to 100000. Without the section the floor is
                // used.
                HttpRuntimeSection httpRuntimeSection = ConfigurationManager.GetSection("system.web/httpRuntime") as HttpRuntimeSection;
                if (httpRuntimeSection != null)
                {
                    Int32 timeoutInMs = (Int32)httpRuntimeSection.ExecutionTimeout.TotalMilliseconds;
                    HttpTimeoutInMs = Math.Max(DEFAULT_EXECUTION_TIMEOUT_MS, timeoutInMs);
                }
                else
                {
                    HttpTimeoutInMs = DEFAULT_EXECUTION_TIMEOUT_MS;
                }
            }

            /// <summary>
            /// Returns true only when the setting exists, is non-empty and parses as an absolute
            /// URI. In that case it also stores the URL in FCSBaseUrl. A relative value such as
            /// "fcs/convert" is logged and treated as not configured.
            /// </summary>
            private static Boolean useFileConversionService()
            {
                try
                {
                    string serviceUrl = ConfigurationManager.AppSettings.Get(MELDANIX_FCS_URL_KEY);
                    if (!String.IsNullOrEmpty(serviceUrl))
                    {
                        Boolean validUri = Uri.IsWellFormedUriString(serviceUrl, UriKind.Absolute);
                        if (!validUri)
                        {
                            TraceLogWriter.Write("Unable to read Uri for File Conversion Service.");
                        }
                        else
                        {
                            FCSBaseUrl = serviceUrl;
                            return true;
                        }
                    }
                }
                catch (ConfigurationErrorsException)
                {
                    // A configuration file that cannot be read turns the service off instead of
                    // failing the type initializer.
                    TraceLogWriter.Write("Unable to read configuration for File Conversion Service.");
                }
                return false;
            }
        }

        #region Abstract Converter

        /// <summary>
        /// Base class shared by every converter. It checks the license and protects the caller's
        /// stream position, and leaves the format work to performConversion and getPageCount. The
        /// protected fields are set inside performConversion and read by the subclass helpers, so
        /// an instance holds the state of its last conversion.
        /// </summary>
        internal abstract class Converter : IConverter
        {
            /// <summary>
            /// This is the output of the current conversion. It is handed to the caller, who owns
            /// it; disposing it also deletes its temporary file.
            /// </summary>
            protected FileStream _reformattedStream;

            protected TargetFileType _targetFileType;
            protected ConversionProperties _conversionProperties;

            /// <summary>
            /// These keep the types GetConverter was called with. FCSConverter passes them on when
            /// it delegates DOCX output to a WordConverter.
            /// </summary>
            protected DisplayType _originalDisplayType;
            protected FileTypes _originalFileType;

            protected Converter(DisplayType originalDisplayType, FileTypes originalFileType)
            {
                _originalDisplayType = originalDisplayType;
                _originalFileType = originalFileType;
            }

            /// <summary>
            /// Creates the new file stream from the sub classes.
            /// </summary>
            /// <returns>The new file stream.</returns>
            protected FileStream createNewFileStream()
            {
                // Opens a read/write stream on a fresh temporary path. DeleteOnClose removes the
                // file when the stream is disposed, so the file lives only as long as the returned
                // stream.
                return new FileStream(Utilities.GetUniqueTempFile(), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 4096, FileOptions.DeleteOnClose);
            }

            /// <summary>
            /// Converts the provided Stream to the provided filetype, using the provided options
            /// </summary>
            /// <param name="stream">File to convert to the other format</param>
            /// <param name="tft">Target file type</param>
            /// <param name="props">Properties that affect rendering</param>
            public FileStream ConvertTo(Stream stream, TargetFileType tft, ConversionProperties props)
            {
                // Without a license the method returns null before touching the stream, so callers
                // must treat null as failure. A null stream also gives null.
                if (!ConverterLicenseManager.IsLicensed)
                {
                    ErrorViewerWriter.Write(0, "Missing or invalid license. Please contact tech support.", LogLevel.Error);
                    return null;
                }

                if (stream == null)
                {
                    return null;
                }

                // A value of -1 means no position was captured, as happens for a non-seekable
                // stream. The finally block then leaves the stream where the conversion left it.
                long position = -1;
                try
                {
                    if (stream.CanSeek)
                    {
                        position = stream.Position;
                    }

                    FileStream convertedStream = performConversion(stream, tft, props);
                    if (convertedStream != null)
                    {
                        // Rewinds the output so the caller reads it from the start, since the
                        // subclasses leave it positioned after the last byte written.
                        convertedStream.Seek(0, SeekOrigin.Begin);
                    }

                    return convertedStream;
                }
                finally
                {
                    // Errors while restoring the caller's position are logged and swallowed. They
                    // therefore cannot replace the converted stream returned above, or an
                    // exception thrown by the conversion.
                    try
                    {
                        if (stream.CanSeek && (position != -1))
                        {
                            stream.Seek(position, SeekOrigin.Begin);
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorViewerWriter.Write(0, e.Message, LogLevel.Error);
                    }
                }
            }

            protected abstract FileStream performConversion(Stream inputStream, TargetFileType fileType, ConversionProperties renderOptions);

            /// <summary>
            /// Gets the number of pages in the supplied stream
            /// </summary>
            /// <param name="stream">Stream of file</param>
            /// <returns>Number of pages in the document</returns>
            public long GetPageCount(Stream stream, ConversionProperties props)
            {
                // When unlicensed this returns 1, not null, so callers see a one-page document
                // rather than an error. The position handling below mirrors ConvertTo, but the
                // stream is not checked for null first.
                if (!ConverterLicenseManager.IsLicensed)
                {
                    ErrorViewerWriter.Write(0, "Missing or invalid license. Please contact tech support.", LogLevel.Error);
                    return 1;
                }

                long position = -1;
                try
                {
                    if (stream.CanSeek)
                    {
                        position = stream.Position;
                    }

                    return getPageCount(stream, props);
                }
                finally
                {
                    try
                    {
                        if (stream.CanSeek && (position != -1))
                        {
                            stream.Seek(position, SeekOrigin.Begin);
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorViewerWriter.Write(0, e.Message, LogLevel.Error);
                    }
                }
            }

            /// <summary>
            /// Implementations may read the stream to its end; the wrapper above puts the position
            /// back afterwards.
            /// </summary>
            protected abstract long getPageCount(Stream stream, ConversionProperties renderOptions);
        }

        #endregion

        #region Word Converter

        /// <summary>
        /// Loads input with Aspose.Words and saves it as PDF, TIFF, HTML or DOCX. EmailConverter
        /// derives from this class and reuses its load and save steps after turning a message into
        /// MHT.
        /// </summary>
        internal class WordConverter : Converter
        {
            /// <summary>
            /// Holds the document loaded by the current call. It must be set before convertTo runs,
            /// because every save helper reads it.
            /// </summary>
            protected Document _wordDocument;

            internal WordConverter(DisplayType originalDisplayType, FileTypes originalFileType)
                : base(originalDisplayType, originalFileType)
            {
            }

            /// <summary>
            /// The fields are filled in before convertTo because the save helpers read
            /// _conversionProperties, _wordDocument and _targetFileType rather than parameters.
            /// </summary>
            protected override FileStream performConversion(Stream originalStream, TargetFileType targetFileType, ConversionProperties conversionProperties)
            {
                try
                {
                    _conversionProperties = conversionProperties;
                    _reformattedStream = createNewFileStream();

                    _wordDocument = loadStreamIntoWordDocument(originalStream);

                    _targetFileType = targetFileType;

                    convertTo(targetFileType);
                }
                catch (Exception e)
                {
                    // On failure the temporary stream is disposed, which deletes its file, and
                    // null is returned after the message is logged.
                    _reformattedStream.Dispose();
                    _reformattedStream = null;
                    Logger.LogError(e.Message);
                }

                return _reformattedStream;
            }

            /// <summary>
            /// The three PDF targets share one path and differ only in the compliance chosen by
            /// getPDFCompliance. A target not listed writes nothing, so the caller gets an empty
            /// stream rather than an error.
            /// </summary>
            protected void convertTo(TargetFileType fileType)
            {
                switch (fileType)
                {
                    case TargetFileType.Pdf:
                    case TargetFileType.PdfA1a:
                    case TargetFileType.PdfA1b:
                        convertToPDF();
                        break;
                    case TargetFileType.Tiff:
                        convertToImage();
                        break;
                    case TargetFileType.Html:
                        convertToHTML();
                        break;
                    case TargetFileType.Docx:
                        convertToDocx();
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// Every load uses the HTML load options, so images in HTML input are filtered by
            /// HandleResourceLoading. getPageCount and EmailConverter load through the same method.
            /// </summary>
            protected Document loadStreamIntoWordDocument(Stream stream)
            {
                HtmlLoadOptions loadOptions = getHtmlLoadOptions();
                return new Document(stream, loadOptions);
            }

            /// <summary>
            /// Converts to PDF.
            /// </summary>
            private void convertToPDF()
            {
                // The page size is overridden only when both dimensions are positive. Every
                // section then gets the same size, replacing the sizes set in the source.
                if ((_conversionProperties.PageWidth > 0) && (_conversionProperties.PageHeight > 0))
                {
                    foreach (Section section in _wordDocument.Sections)
                    {
                        section.PageSetup.PageWidth = _conversionProperties.PageWidth;
                        section.PageSetup.PageHeight = _conversionProperties.PageHeight;
                    }
                }

                /*
                    * Word Converter does not allow you to disable the image filter, this is a issue if we want to render images at a different resolution
                    * than 1 Dot per pixel.
                    * A simple fix to this issue is to the change compliance of the pdfsave options to convert the image to something else thereby bypasing the 
                    * image filter.
                    * For Instance, TargetFileType.PdfA1a will convert the image to a CMYK image which by passes the image filter 
                    */
                PdfSaveOptions pdfOptions = getPdfOptions();
                // Plain Pdf maps to PDF 2.0; the two PDF/A targets map to their own compliance
                // levels.
                pdfOptions.Compliance = getPDFCompliance(_targetFileType);
                _wordDocument.Save(_reformattedStream, pdfOptions);
            }

            private void convertToDocx()
            {
                // This path runs only for Docx, so the mapping returns SaveFormat.Docx.
                SaveFormat wordFormat = getFileType(_targetFileType);

                // Printing properties are applied to the loaded document before saving, so the
                // DOCX output carries them.
                ConvertorUtilities.SetPrintingProperties(_conversionProperties, _wordDocument);

                _wordDocument.Save(_reformattedStream, wordFormat);
            }

            private void convertToImage()
            {
                // The TIFF output takes its page selection, DPI, colour mode and compression from
                // getImageOptions.
                ImageSaveOptions imageOptions = getImageOptions();
                _wordDocument.Save(_reformattedStream, imageOptions);
            }

            private void convertToHTML()
            {
                HtmlSaveOptions htmlOptions = getHtmlOptions(_conversionProperties.HtmlFormatOptions);
                _wordDocument.Save(_reformattedStream, htmlOptions);
            }

            /// <summary>
            /// Loads the whole document again just to read PageCount. The result does not touch
            /// _wordDocument or the other fields.
            /// </summary>
            protected override long getPageCount(Stream stream, ConversionProperties renderOptions)
            {
                return loadStreamIntoWordDocument(stream).PageCount;
            }

            /// <summary>
            /// Maps given filetype to save format type for word.
            /// </summary>
            /// <param name="fileType">the file type</param>
            /// <returns>Save format</returns>
            internal static SaveFormat getFileType(TargetFileType fileType)
            {
                // The method is internal static so HTMLConverter.convertToWord can reuse the
                // mapping. All three PDF targets give Pdf; any other target not listed throws
                // ApplicationException.
                switch (fileType)
                {
                    case TargetFileType.Pdf:
                        return SaveFormat.Pdf;
                    case TargetFileType.PdfA1a:
                        return SaveFormat.Pdf;
                    case TargetFileType.PdfA1b:
                        return SaveFormat.Pdf;
                    case TargetFileType.Tiff:
                        return SaveFormat.Tiff;
                    case TargetFileType.Html:
                        return SaveFormat.Html;
                    case TargetFileType.Docx:
                        return SaveFormat.Docx;

                    default:
                        throw new ApplicationException("Invalid destination filetype");
                }
            }

            /// <summary>
            /// Gets the PDF compliance.
            /// </summary>
            /// <param name="fileType">Type of the file.</param>
            /// <returns>PDF Save Compliance</returns>
            private PdfCompliance getPDFCompliance(TargetFileType fileType)
            {
                // Any target other than the two PDF/A values, including Tiff or Html, gives PDF
                // 2.0. Only the PDF path uses the result.
                switch (fileType)
                {
                    case TargetFileType.PdfA1a:
                        return PdfCompliance.PdfA1a;
                    case TargetFileType.PdfA1b:
                        return PdfCompliance.PdfA1b;
                    default:
                        return PdfCompliance.Pdf20;
                }
            }

            private HtmlSaveOptions getHtmlOptions(HtmlFormatOptions imageFormatOptions)
            {
                // Headers and footers are never exported. Images are written into the HTML as
                // base64 only when EmbeddedImages is requested; otherwise the library's default
                // image handling applies.
                HtmlSaveOptions saveOption = new HtmlSaveOptions(SaveFormat.Html);

                saveOption.ExportHeadersFootersMode = ExportHeadersFootersMode.None;
                if (imageFormatOptions == HtmlFormatOptions.EmbeddedImages) {
                    saveOption.ExportImagesAsBase64 = true;
                }
                return saveOption;
            }

            /// <summary>
            /// Gets the PDF options.
            /// </summary>
            /// <returns>PDFSaveOptions</returns>
            private PdfSaveOptions getPdfOptions()
            {
                // UpdateFields is off, so fields are written with the values stored in the
                // document. A PageIndex of 0 or more limits output to that single zero-based page;
                // a negative index renders all pages.
                PdfSaveOptions saveOption = new PdfSaveOptions();

                saveOption.UpdateFields = false;
                if (_conversionProperties.PageIndex >= 0)
                {
                    saveOption.PageSet = new PageSet(_conversionProperties.PageIndex);
                }

                return saveOption;
            }

            /// <summary>
            /// Gets the image options.
            /// </summary>
            /// <returns>ImageSaveOptions</returns>
            private ImageSaveOptions getImageOptions()
            {
                // Starts from the requested colour mode and DPI, then tunes compression per colour
                // mode. None and Grayscale use LZW, and Grayscale also uses 16-bit RGB555 pixels.
                // Black and white is rendered with colour mode None and CCITT4 compression with
                // Floyd-Steinberg dithering. Any other mode throws, and the conversion returns
                // null.
                ImageSaveOptions saveOption = new ImageSaveOptions(SaveFormat.Tiff);
                saveOption.ImageColorMode = _conversionProperties.ColorMode;
                saveOption.Resolution = (float)_conversionProperties.Dpi;
                saveOption.UpdateFields = false;
                if (_conversionProperties.PageIndex >= 0)
                {
                    saveOption.PageSet = new PageSet(_conversionProperties.PageIndex);
                }

                switch (_conversionProperties.ColorMode)
                {
                    case Aspose.Words.Saving.ImageColorMode.None:
                        saveOption.TiffCompression = Aspose.Words.Saving.TiffCompression.Lzw;
                        break;
                    case Aspose.Words.Saving.ImageColorMode.BlackAndWhite:
                        // The colour mode set above is replaced with None, so the one-bit result
                        // comes from CCITT4 compression and the binarization method set below.
                        saveOption.ImageColorMode = Aspose.Words.Saving.ImageColorMode.None;
                        saveOption.TiffCompression = Aspose.Words.Saving.TiffCompression.Ccitt4;
                        saveOption.TiffBinarizationMethod = ImageBinarizationMethod.FloydSteinbergDithering;
                        break;
                    case Aspose.Words.Saving.ImageColorMode.Grayscale:
                        saveOption.TiffCompression = Aspose.Words.Saving.TiffCompression.Lzw;
                        saveOption.PixelFormat = ImagePixelFormat.Format16BppRgb555;
                        break;
                    default:
                        throw new ArgumentException("Unrecognized Image Options");
                }
                
                return saveOption;
            }

            /// <summary>
            /// A new callback object is attached on every load; it holds no state between
            /// resources.
            /// </summary>
            private HtmlLoadOptions getHtmlLoadOptions()
            {
                HtmlLoadOptions loadOptions = new HtmlLoadOptions();
                loadOptions.ResourceLoadingCallback = new HandleResourceLoading();
                return loadOptions;
            }

            /// <summary>
            /// Aspose.Words calls this for each external resource it meets while loading a
            /// document.
            /// </summary>
            private class HandleResourceLoading : IResourceLoadingCallback
            {
                /// <summary>
                /// Images are loaded only from embedded (cid: and data:) sources, other images are skipped.
                /// </summary>
                public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs resource)
                {
                    // Only image resources are filtered. Stylesheets, fonts and other resource
                    // types load as usual.
                    if (resource.ResourceType == ResourceType.Image)
                    {
                        if (isValidImageResourcePrefix(resource))
                        {
                            return ResourceLoadingAction.Default;
                        }

                        return ResourceLoadingAction.Skip;
                    }

                    // For any other resources use default loading
                    return ResourceLoadingAction.Default;
                }

                private bool isValidImageResourcePrefix(ResourceLoadingArgs resource)
                {
                    if (resource.OriginalUri.StartsWith(RESOURCE_PREFIX_CID, StringComparison.OrdinalIgnoreCase) || resource.OriginalUri.StartsWith(RESOURCE_PREFIX_DATA, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }

                    return false;
                }
            }
        }
        #endregion

        #region EmailConverter

        /// <summary>
        /// EmailConverter class for Reformatting e-mail messages for rendering.
        /// </summary>
        internal class EmailConverter : WordConverter
        {
            /// <summary>
            /// Chosen once in the constructor: the EmailMessage display type means EML input, and
            /// any other display type means MSG. Both conversion and page counting use it.
            /// </summary>
            private readonly Aspose.Email.LoadOptions loadOptions;

            internal EmailConverter(DisplayType originalDisplayType, FileTypes originalFileType)
                : base(originalDisplayType, originalFileType)
            {
                if(originalDisplayType == DisplayType.EmailMessage)
                {
                    loadOptions = new Aspose.Email.EmlLoadOptions();
                }
                else
                {
                    loadOptions = new Aspose.Email.MsgLoadOptions();
                }
            }

            /// <summary>
            /// Unlike the other converters, the output stream is created before the try block. A
            /// failure to create it therefore reaches the caller instead of being logged.
            /// </summary>
            protected override FileStream performConversion(Stream originalStream, TargetFileType targetFileType, ConversionProperties conversionProperties)
            {
                _conversionProperties = conversionProperties;
                _targetFileType = targetFileType;
                _reformattedStream = createNewFileStream();

                try
                {
                    // The message goes through a chain: MailMessage, then MHT in a second
                    // self-deleting temporary stream, then an Aspose.Words document, and finally
                    // the target format through the inherited convertTo.
                    using (Aspose.Email.MailMessage mail = Aspose.Email.MailMessage.Load(originalStream, loadOptions))
                    {
                        // save mailMessage doc into another stream temporarily.
                        // the intermediary is converted to an MHT which is worked with from that point
                        // otherwise, aspose has issues.
                        using (FileStream memoryStream = createNewFileStream())
                        {
                            MhtSaveOptions options = getSaveOptions();
                            // EMPTY_OFFSET keeps the message's own offset. Any other value is
                            // taken as whole hours: for example, 5 becomes a TimeSpan whose string
                            // "05:00:00" is handed to the header localiser, and -3 gives
                            // "-03:00:00".
                            if (conversionProperties.TimezoneOffset != MailConversionTimeZoneOffsetConfiguration.EMPTY_OFFSET)
                            {
                                mail.TimeZoneOffset = new TimeSpan((Int32)conversionProperties.TimezoneOffset, 0, 0);
                                options = MailConversionTimeZoneOffsetConfiguration.LocalizeMessageHeadersAndDate(options, mail.TimeZoneOffset.ToString());
                            }
                            mail.Save(memoryStream, options);

                            // The intermediate MHT is rewound so Aspose.Words reads it from its
                            // first byte.
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            _wordDocument = loadStreamIntoWordDocument(memoryStream);
                        }

                        // Images are resized after loading and before saving, so the page layout
                        // used by convertTo already reflects the smaller images.
                        resizeImagesToFitPage(_wordDocument);

                        convertTo(targetFileType);

                        return _reformattedStream;
                    }
                }
                catch (Exception e)
                {
                    _reformattedStream.Dispose();
                    _reformattedStream = null;
                    Logger.LogError(e.Message);
                }

                return _reformattedStream;
            }

            /// <summary>
            /// Repeats the MHT round trip and the image resizing so the count follows the same
            /// layout as the conversion; the time-zone step is left out. This replaces
            /// _wordDocument.
            /// </summary>
            protected override long getPageCount(Stream stream, ConversionProperties renderOptions)
            {
                using (Aspose.Email.MailMessage mail = Aspose.Email.MailMessage.Load(stream, loadOptions))
                {
                    // save mailMessage doc into another stream temporarily.
                    // the intermediary is converted to an MHT which is worked with from that point
                    // otherwise, aspose has issues.
                    using (FileStream memoryStream = createNewFileStream())
                    {
                        mail.Save(memoryStream, getSaveOptions());
                                                                                     
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        _wordDocument = loadStreamIntoWordDocument(memoryStream);

                        resizeImagesToFitPage(_wordDocument);

                        return _wordDocument.PageCount;
                    }
                }
            }

            /// <summary>
            /// GetChildNodes with deep set to true returns shapes at any depth, including shapes
            /// nested in group shapes.
            /// </summary>
            private static void resizeImagesToFitPage(Document document)
            {
                foreach (Shape shape in document.GetChildNodes(NodeType.Shape, true))
                {
                    resizeSingleImage(shape);
                }
            }

            /// <summary>
            /// A shape inside a group can lack a ParentParagraph of its own, so the search moves up
            /// through the enclosing groups. If neither lookup applies it throws, and
            /// performConversion ends in its catch block.
            /// </summary>
            private static Paragraph GetParentParagraphForShape(Shape shape)
            {
                if (shape.ParentParagraph != null)
                {
                    return shape.ParentParagraph;
                }
                
                GroupShape groupShape = shape.ParentNode as GroupShape;
                if (groupShape != null)
                {
                    return GetParentParagraphForGroupShape(groupShape);
                }

                throw new Exception("Unable to get parent paragraph for shape in document.");
            }

            /// <summary>
            /// Recurses through nested groups until one has a paragraph. It returns null when the
            /// outermost group has no paragraph and no group parent.
            /// </summary>
            private static Paragraph GetParentParagraphForGroupShape(GroupShape groupShape)
            {
                if (groupShape.ParentParagraph == null && groupShape.ParentNode is GroupShape)
                {
                    return GetParentParagraphForGroupShape(groupShape.ParentNode as GroupShape);
                }
                
                return groupShape.ParentParagraph;
            }

            /// <summary>
            /// Shapes without an image, and blocked images, keep their size and position; every
            /// other image is anchored to the page and shrunk when it is too big.
            /// </summary>
            private static void resizeSingleImage(Shape shape)
            {
                if (!shape.HasImage)
                {
                    return;
                }

                if (isImageBlocked(shape))
                {
                    return;
                }

                // Horizontal and vertical positions are made relative to the page for every image
                // that reaches this point, whether or not it is resized later.
                shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
                shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;

                // We need to reduce the height/width of the page if it's embedded (inline shapes only get the area inside the margins).
                PageSetup pageSetup = GetParentParagraphForShape(shape).ParentSection.PageSetup;

                // Inline shapes must fit inside the margins; floating shapes may use the whole
                // page. For example, a 612 x 792 point page with 72 point margins leaves 468 x 648
                // points for an inline image.
                Double pageWidthPoints = (shape.IsInline ? pageSetup.PageWidth - pageSetup.LeftMargin - pageSetup.RightMargin : pageSetup.PageWidth);
                Double pageHeightPoints = (shape.IsInline ? pageSetup.PageHeight - pageSetup.TopMargin - pageSetup.BottomMargin : pageSetup.PageHeight);

                // Page and shape sizes go through the same point-to-pixel conversion, so only
                // their ratio matters. At 96 pixels per inch, 468 points becomes 624 pixels.
                Double pageWidthPixels = ConvertUtil.PointToPixel(pageWidthPoints);
                Double pageHeightPixels = ConvertUtil.PointToPixel(pageHeightPoints);

                Double shapeWidth = ConvertUtil.PointToPixel(shape.SizeInPoints.Width);
                Double shapeHeight = ConvertUtil.PointToPixel(shape.SizeInPoints.Height);

                // Only images larger than the available area in at least one direction change;
                // smaller ones keep their size.
                if (shapeWidth > pageWidthPixels || shapeHeight > pageHeightPixels)
                {
                    // The dimension where the image "fits better"
                    //  E.g. it's smaller in the opposite orientation

                    // 1 = shrink against height
                    // 2 = shrink against width
                    Int32 dimensionToControl = shapeWidth >= shapeHeight ? 2 : 1;

                    switch (dimensionToControl) 
                    {
                        case 2:
                        {
                            // Have to store the original-width, because when
                            //  the shape is SET, the image RE-SIZES itself (aspect ratio)
                            //  so you can't get the original again.
                            Double originalWidth = shape.ImageData.ImageSize.WidthPoints;
                            // originalWidth times (pageWidthPoints / originalWidth) equals
                            // pageWidthPoints, so the shape width becomes the available width in
                            // points.
                            shape.Width = originalWidth * (pageWidthPoints / originalWidth);
                            break;
                        }

                        case 1:
                        {
                            Double originalHeight = shape.ImageData.ImageSize.HeightPoints;
                            shape.Height = originalHeight * (pageHeightPoints / originalHeight);
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// When an email is in a specific outdated format, image shapes will have a width of 0.
            ///   If the heigh or width are equal to 0, we know this is a blocked image and increase it to our arbitrary size.
            /// </summary>
            /// <param name="shape">The image shape.</param>
            private static bool isImageBlocked(Shape shape)
            {
                // Images that are blocked will come through with a 0x0 image size
                if (shape.ImageData.ImageSize.WidthPixels == 0 || shape.ImageData.ImageSize.HeightPixels == 0)
                {
                    // Besides answering, this check resizes the shape. The aspect ratio lock is
                    // released first so the width and height can be set independently to 16 and
                    // 17.
                    shape.AspectRatioLocked = false;
                    shape.Width = BLOCKED_IMAGE_WIDTH;
                    shape.Height = BLOCKED_IMAGE_HEIGHT;

                    return true;
                }

                return false;
            }

            /// <summary>
            /// WriteHeader makes the MHT include the message header block, which then appears in
            /// the rendered document.
            /// </summary>
            private static MhtSaveOptions getSaveOptions()
            {
                MhtSaveOptions saveOptions = new MhtSaveOptions();
                saveOptions.MhtFormatOptions = MhtFormatOptions.WriteHeader;
                return saveOptions;
            }
        }
        #endregion

        #region Excel Converter
        /// <summary>
        /// Converts spreadsheets and CSV text with Aspose.Cells to PDF or TIFF. PageIndex counts
        /// pages across all worksheets in order.
        /// </summary>
        internal class ExcelConverter : Converter
        {
            /// <summary>
            /// This is only a logging threshold: counts above it are still returned unchanged.
            /// </summary>
            private long MAX_PAGE_LIMIT = 1000;

            internal ExcelConverter(DisplayType originalDisplayType, FileTypes originalFileType)
                : base(originalDisplayType, originalFileType)
            {
            }

            /// <summary>
            /// Only Pdf and Tiff targets write output. Any other target, including the PDF/A ones,
            /// returns an empty stream.
            /// </summary>
            protected override FileStream performConversion(Stream originalStream, TargetFileType fileType, ConversionProperties conversionProperties)
            {
                try
                {
                    _reformattedStream = createNewFileStream();

                    _targetFileType = fileType;
                    _conversionProperties = conversionProperties;

                    // The workbook is disposed as soon as the save finishes; the output stays in
                    // _reformattedStream.
                    using (Aspose.Cells.Workbook asposeDoc = getWorkbook(originalStream, conversionProperties))
                    {
                        switch (fileType)
                        {
                            case TargetFileType.Pdf:
                                convertToPDF(asposeDoc);
                                break;
                            case TargetFileType.Tiff:
                                convertToImage(asposeDoc);
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    _reformattedStream.Dispose();
                    _reformattedStream = null;
                    Logger.LogError(e.Message);
                }

                return _reformattedStream;
            }

            /// <summary>
            /// Converts to an PDF.
            /// </summary>
            private void convertToPDF(Aspose.Cells.Workbook asposeDoc)
            {
                // A non-negative PageIndex limits the PDF to that one page; otherwise every page
                // is saved.
                Aspose.Cells.PdfSaveOptions pdfOptions = getPdfOptions(_conversionProperties);

                asposeDoc.Save(_reformattedStream, pdfOptions);
            }

            private void convertToImage(Aspose.Cells.Workbook asposeDoc)
            {
                Aspose.Cells.Rendering.ImageOrPrintOptions imageOptions = getFormatOptions(_conversionProperties);
                // PageIndex counts pages across the worksheets in order. For sheets of 3 and 4
                // pages and PageIndex 5, the first sheet covers pages 0 to 2 (0 + 3 > 5 is false),
                // so sheetIndex becomes 3. Then 3 + 4 > 5, and page 5 - 3 = 2 of the second sheet
                // is rendered. An index past the last page writes nothing.
                if (_conversionProperties.PageIndex > -1)
                {
                    // Render a single page of the Excel file
                    int sheetIndex = 0;
                    foreach (Aspose.Cells.Worksheet sheet in asposeDoc.Worksheets)
                    {
                        Aspose.Cells.Rendering.SheetRender sheetRender = new Aspose.Cells.Rendering.SheetRender(sheet, imageOptions);

                        // If the requested page range lies in this sheet, render it
                        if (sheetIndex + sheetRender.PageCount > _conversionProperties.PageIndex)
                        {
                            int pageIndex = _conversionProperties.PageIndex - sheetIndex;
                            sheetRender.ToImage(pageIndex, _reformattedStream);
                            return;
                        }

                        // Otherwise, add the sheet page count and move onto the next sheet
                        sheetIndex += sheetRender.PageCount;
                    }
                }
                else
                {
                    // A negative PageIndex renders the whole workbook into the stream through
                    // WorkbookRender, using the same image options.
                    Aspose.Cells.Rendering.WorkbookRender excelRenderer = new Aspose.Cells.Rendering.WorkbookRender(asposeDoc, imageOptions);
                    excelRenderer.ToImage(_reformattedStream);
                }
            }

            /// <summary>
            /// Gets the page count.
            /// </summary>
            /// <param name="stream">The stream.</param>
            /// <returns>the number of pages in the document</returns>
            protected override long getPageCount(Stream stream, ConversionProperties renderOptions)
            {
                // Sums the page counts of a SheetPrintingPreview for every worksheet, using
                // default printing-page settings with OnePagePerSheet off, so the total matches
                // the cross-sheet indexing in convertToImage. Any failure, such as an unrecognised
                // format, reports 1 page instead of throwing.
                long pageCount = 0;

                try
                {
                    using (Aspose.Cells.Workbook fullExcel = getWorkbook(stream, renderOptions))
                    {
                        Aspose.Cells.Rendering.ImageOrPrintOptions opts = new Aspose.Cells.Rendering.ImageOrPrintOptions();
                        // Render all pages in the spreadsheets, regardless of the print settings; it is our job to figure out
                        // the visible page count to the client, not the file
                        opts.PrintingPage = Aspose.Cells.PrintingPageType.Default;
                        // Matches the behavior of ToImage(int, Stream), the only way we extract images from the spreadsheet
                        opts.OnePagePerSheet = false;

                        foreach (Aspose.Cells.Worksheet worksheet in fullExcel.Worksheets)
                        {
                            Aspose.Cells.Rendering.SheetPrintingPreview preview = new Aspose.Cells.Rendering.SheetPrintingPreview(worksheet, opts);
                            // Count of pages in this worksheet
                            long sheetPageCount = preview.EvaluatedPageCount;
                            // Rolling count of the pages in all sheets
                            pageCount += sheetPageCount;
                        }
                        // Warn in logs if large file
                        if (pageCount > MAX_PAGE_LIMIT)
                        {
                            Logger.LogWarning("Warning large Excel document detected, exceeds " + MAX_PAGE_LIMIT.ToString("#,###") + " pages. Found " + pageCount.ToString("#,###") + " pages.");
                        }
                    }
                }
                catch
                {
                    pageCount = 1;
                }

                return pageCount;
            }

            /// <summary>
            /// CSV input skips format detection and is loaded as CSV text. Everything else must
            /// first be recognised by DetectFileFormat. A null renderOptions is treated as not CSV.
            /// </summary>
            private Aspose.Cells.Workbook getWorkbook(Stream stream, ConversionProperties renderOptions)
            {
                if ((renderOptions != null) && (renderOptions.ConvertingCSV))
                {
                    // If we know we are converting a CSV, do NOT check the file format, it will throw an exception
                    return new Aspose.Cells.Workbook(stream, new Aspose.Cells.TxtLoadOptions(Aspose.Cells.LoadFormat.Csv));
                }

                this.verifyFormat(stream);

                return new Aspose.Cells.Workbook(stream);
            }

            /// <summary>
            /// An unrecognised format throws here. The exception ends the conversion in its catch
            /// block, or makes getPageCount report 1.
            /// </summary>
            private void verifyFormat(Stream stream)
            {
                Aspose.Cells.FileFormatInfo format = Aspose.Cells.FileFormatUtil.DetectFileFormat(stream);
                if (format.LoadFormat == Aspose.Cells.LoadFormat.Unknown)
                {
                    throw new Exception("Unsupported Excel formatting detected. BIFF8 format (Excel 97) or greater required.");
                }
            }

            /// <summary>
            /// Gets the PDF options.
            /// </summary>
            /// <param name="renderOptions">Conversion Properties</param>
            /// <returns>PDFSaveOptions</returns>
            private Aspose.Cells.PdfSaveOptions getPdfOptions(ConversionProperties renderOptions)
            {
                // PageIndex is zero-based here and PageCount 1 limits output to that page; a
                // negative index leaves the defaults, which save all pages.
                Aspose.Cells.PdfSaveOptions pdfOptions = new Aspose.Cells.PdfSaveOptions();

                if (renderOptions.PageIndex >= 0)
                {
                    pdfOptions.PageIndex = renderOptions.PageIndex;
                    pdfOptions.PageCount = 1;
                }

                return pdfOptions;
            }

            /// <summary>
            /// Gets the format options.
            /// </summary>
            /// <param name="renderOptions">Conversion Properties</param>
            private Aspose.Cells.Rendering.ImageOrPrintOptions getFormatOptions(ConversionProperties renderOptions)
            {
                // Convert.ToInt32 rounds a fractional DPI to the nearest whole number, and the
                // same value sets both resolutions. The colour modes reuse the Aspose.Words enum.
                // Unlike WordConverter, black and white only sets CCITT4 compression, with no
                // dithering or pixel-format setting. Any other mode throws.
                Aspose.Cells.Rendering.ImageOrPrintOptions ao = new Aspose.Cells.Rendering.ImageOrPrintOptions();

                ao.SaveFormat = Aspose.Cells.SaveFormat.Tiff;
                ao.ImageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                ao.VerticalResolution = System.Convert.ToInt32(renderOptions.Dpi);
                ao.HorizontalResolution = System.Convert.ToInt32(renderOptions.Dpi);

                switch (renderOptions.ColorMode)
                {
                    case Aspose.Words.Saving.ImageColorMode.BlackAndWhite:
                        ao.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionCCITT4;
                        break;
                    case Aspose.Words.Saving.ImageColorMode.None:
                        ao.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionLZW;
                        break;
                    case Aspose.Words.Saving.ImageColorMode.Grayscale:
                        ao.PixelFormat = System.Drawing.Imaging.PixelFormat.Format16bppRgb555;
                        ao.TiffCompression = Aspose.Cells.Rendering.TiffCompression.CompressionLZW;
                        break;
                    default:
                        throw new ArgumentException("Unrecognized Image Options");
                }

                return ao;
            }
        }
        #endregion

        #region PowerPoint Converter
        /// <summary>
        /// Converts presentations with Aspose.Slides to PDF or TIFF, one slide or all of them.
        /// </summary>
        internal class PowerPointConverter : Converter
        {
            /// <summary>
            /// Set in performConversion and read by convertToImage when all slides are saved.
            /// </summary>
            private Aspose.Slides.Export.SaveFormat _saveFormat;
            internal PowerPointConverter(DisplayType originalDisplayType, FileTypes originalFileType)
                : base(originalDisplayType, originalFileType)
            {
            }

            protected override FileStream performConversion(Stream originalStream, TargetFileType targetFileType, ConversionProperties conversionProperties)
            {
                try
                {
                    _reformattedStream = createNewFileStream();

                    _targetFileType = targetFileType;
                    _conversionProperties = conversionProperties;

                    // Any target other than Pdf or Tiff throws here, before the presentation is
                    // loaded, so such requests return null.
                    _saveFormat = getFileType(targetFileType);
                    using (Aspose.Slides.Presentation asposeDoc = new Aspose.Slides.Presentation(originalStream))
                    {
                        switch (targetFileType)
                        {
                            case TargetFileType.Pdf:
                                convertToPDF(asposeDoc);
                                break;
                            case TargetFileType.Tiff:
                                convertToImage(asposeDoc);
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    _reformattedStream.Dispose();
                    _reformattedStream = null;
                    Logger.LogError(e.Message);
                }

                return _reformattedStream;
            }

            private void convertToPDF(Aspose.Slides.Presentation asposeDoc)
            {
                Aspose.Slides.Export.SaveFormat saveFormat = getFileType(_targetFileType);

                // Save takes one-based slide numbers, so PageIndex 0 becomes slide 1 and 4 becomes
                // slide 5.
                if (_conversionProperties.PageIndex >= 0)
                {
                    // NOTE:  Page search index is 1 based.  
                    // 0 based logical index check has already happened
                    int[] pageNumbers = { _conversionProperties.PageIndex + 1 };
                    asposeDoc.Save(_reformattedStream, pageNumbers, saveFormat);
                }
                else
                {
                    asposeDoc.Save(_reformattedStream, saveFormat);
                }
            }

            private void convertToImage(Aspose.Slides.Presentation asposeDoc)
            {
                // A single slide is rendered through GetThumbnail with 1.0 for both arguments and
                // written as TIFF through System.Drawing. A negative index saves every slide
                // through the library's TIFF export. Slides is zero-based, so PageIndex is used as
                // it is here, unlike the PDF path.
                if (_conversionProperties.PageIndex > -1)
                {
                    const float oneDPI = 1.0f;
                    asposeDoc.Slides[_conversionProperties.PageIndex].GetThumbnail(oneDPI, oneDPI).Save(_reformattedStream, System.Drawing.Imaging.ImageFormat.Tiff);
                }
                else
                {
                    asposeDoc.Save(_reformattedStream, _saveFormat);
                }
            }

            /// <summary>
            /// The slide count is the page count, which matches the one-slide-per-page indexing
            /// used by both conversion paths.
            /// </summary>
            protected override long getPageCount(Stream stream, ConversionProperties renderOptions)
            {
                using (Aspose.Slides.Presentation presentation = new Aspose.Slides.Presentation(stream))
                {
                    return presentation.Slides.Count;
                }
            }

            private Aspose.Slides.Export.SaveFormat getFileType(TargetFileType fileType)
            {
                switch (fileType)
                {
                    case TargetFileType.Pdf:
                        return Aspose.Slides.Export.SaveFormat.Pdf;
                    case TargetFileType.Tiff:
                        return Aspose.Slides.Export.SaveFormat.Tiff;
                    default:
                        throw new ApplicationException("Invalid destination filetype");
                }
            }
        }
        #endregion

        #region HTML Converter
        /// <summary>
        /// Handles HTML and MHT input. HTML goes through SelectPdf for PDF and TIFF and through
        /// Aspose.Words for DOCX. MHT goes through Aspose.Pdf. An Html target copies the input
        /// unchanged.
        /// </summary>
        internal class HTMLConverter : Converter
        {
            /// <summary>
            /// Margins from PrintSettings are multiplied by this before being handed to SelectPdf;
            /// for example, 100 becomes 72 and 50 becomes 36.
            /// </summary>
            private const double INCH_TO_PIXEL_MULTIPLIER = 0.72;
            private const double MM_TO_PIXEL_MULTIPLIER = 2.834645669291339;

            internal HTMLConverter(DisplayType originalDisplayType, FileTypes originalFileType)
                : base(originalDisplayType, originalFileType)
            {
            }

            protected override FileStream performConversion(Stream originalStream, TargetFileType fileType, ConversionProperties conversionProperties)
            {
                try
                {
                    _reformattedStream = createNewFileStream();

                    _conversionProperties = conversionProperties;

                    // For an Html target, the bytes from the caller's current position onward are
                    // copied unchanged, and the base class rewinds the copy.
                    if (fileType == TargetFileType.Html)
                    {
                        originalStream.CopyTo(_reformattedStream);
                        return _reformattedStream;
                    }

                    // For MHT input only Pdf and Tiff write output; any other target returns an
                    // empty stream.
                    if (conversionProperties.IsMHT)
                    {
                        renderMHT(fileType, originalStream);
                    }
                    else
                    {
                        switch (fileType)
                        {
                            case TargetFileType.Pdf:
                                convertToPDF(originalStream);
                                break;
                            case TargetFileType.Tiff:
                                convertToImage(originalStream);
                                break;
                            case TargetFileType.Docx:
                                convertToWord(originalStream, fileType);
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    _reformattedStream.Dispose();
                    _reformattedStream = null;
                    Logger.LogError(e.Message);
                }

                return _reformattedStream;
            }

            /// <summary>
            /// Reads the whole stream as text and renders it from a string. Passing false for
            /// applyConversionOptions keeps SelectPdf's default options, which is how getPageCount
            /// calls it.
            /// </summary>
            private SelectPdf.PdfDocument convertHTMLToPdfDocument(Stream originalStream, bool applyConversionOptions = true)
            {
                SelectPdf.HtmlToPdf converter = new SelectPdf.HtmlToPdf();
                string htmlString = streamToString(originalStream);

                if (applyConversionOptions)
                {
                    // The enhanced page-break algorithm is turned on only when the markup contains
                    // page-break-after: always, in any letter case and with any spacing around the
                    // colon, such as "PAGE-BREAK-AFTER : Always".
                    Regex pageBreakPatter = new Regex("((page-break-after)\\s*:\\s*always)", RegexOptions.IgnoreCase);
                    if (htmlString.IsNotNullOrEmpty() && pageBreakPatter.IsMatch(htmlString))
                    {
                        converter.Options.PageBreaksEnhancedAlgorithm = true;
                    }

                    UpdateSelectPDFConverterOptions(converter);
                }
                return converter.ConvertHtmlString(htmlString);
            }

            /// <summary>
            /// The document is closed after saving; only the bytes written to _reformattedStream
            /// remain.
            /// </summary>
            private void convertToPDF(Stream originalStream)
            {
                SelectPdf.PdfDocument document = convertHTMLToPdfDocument(originalStream);
                document.Save(_reformattedStream);
                document.Close();
            }

            /// <summary>
            /// Renders the HTML to a PDF held in memory, then rasterises that PDF at the requested
            /// DPI into a TIFF file in the temporary directory. The file prefix is a new GUID, so
            /// separate calls write to different files.
            /// </summary>
            private void convertToImage(Stream originalStream)
            {
                SelectPdf.PdfDocument document = convertHTMLToPdfDocument(originalStream);

                // Create a PDF rasterizer object
                SelectPdf.PdfRasterizer rasterizer = new SelectPdf.PdfRasterizer();

                byte[] documentBytes = document.Save();
                document.Close();

                // HTML does NOT cross the boundary here, Local only
                // We are creating the pdf locally
                // Set image path to store the PDF pages images
                // and an image name prefix to uniquely identify the images
                var imageDirectory = Utilities.TempDirectory();
                var imageName = Guid.NewGuid().ToString();
                rasterizer.Load(documentBytes);
                rasterizer.ImagesPath = imageDirectory;
                rasterizer.ImagesPrefix = imageName;
                rasterizer.Resolution = (int)_conversionProperties.Dpi;
                rasterizer.SaveTiff();

                // The rasterizer names its output with the prefix plus ".tiff". That file is
                // opened with DeleteOnClose and becomes _reformattedStream in place of the stream
                // created in performConversion.
                var outputImagePath = imageDirectory + "\\" + imageName + ".tiff";
                _reformattedStream = new FileStream(outputImagePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 4096, FileOptions.DeleteOnClose);
            }

            /// <summary>
            /// Loads with the plain Document constructor, not the load options used by
            /// WordConverter, so the cid: and data: image filter does not apply here.
            /// </summary>
            private void convertToWord(Stream originalStream, TargetFileType fileType)
            {
                SaveFormat wordFormat = ConverterFactory.WordConverter.getFileType(fileType);

                Document wordDocument = new Document(originalStream);

                ConvertorUtilities.SetPrintingProperties(_conversionProperties, wordDocument);

                wordDocument.Save(_reformattedStream, wordFormat);
            }

            /// <summary>
            /// The MHT is opened by Aspose.Pdf through its MHT load options, and resources are
            /// optimised before saving. TIFF output saves that PDF to memory and rasterises it with
            /// SelectPdf, as convertToImage does. Other targets write nothing.
            /// </summary>
            private void renderMHT(TargetFileType fileType, Stream originalStream)
            {
                PdfWebPageHtmlLoadOptions options = new PdfWebPageHtmlLoadOptions();

                if (fileType == TargetFileType.Pdf || fileType == TargetFileType.Tiff)
                {
                    using (var pdfDocument = new Aspose.Pdf.Document(originalStream, options))
                    {
                        pdfDocument.OptimizeResources();
                        if (fileType == TargetFileType.Pdf)
                        {
                            pdfDocument.Save(_reformattedStream);
                        }
                        else
                        {
                            using (var memStream = new MemoryStream())
                            {
                                pdfDocument.Save(memStream);
                                // The memory stream is rewound so the rasterizer loads the PDF
                                // from its first byte.
                                memStream.Flush();
                                memStream.Seek(0, SeekOrigin.Begin);

                                // HTML does NOT cross the boundary here, Local only
                                // We are creating the pdf locally
                                // Set image path to store the PDF pages images
                                // and an image name prefix to uniquely identify the images
                                SelectPdf.PdfRasterizer rasterizer = new SelectPdf.PdfRasterizer();
                                var imageDirectory = Utilities.TempDirectory();
                                var imageName = Guid.NewGuid().ToString();
                                rasterizer.Load(memStream);
                                rasterizer.ImagesPath = imageDirectory;
                                rasterizer.ImagesPrefix = imageName;
                                rasterizer.Resolution = (int)_conversionProperties.Dpi;
                                rasterizer.SaveTiff();

                                var outputImagePath = imageDirectory + "\\" + imageName + ".tiff";
                                _reformattedStream = new FileStream(outputImagePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 4096, FileOptions.DeleteOnClose);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Any value other than Print, including unknown ones, gives Screen.
            /// </summary>
            private SelectPdf.HtmlToPdfCssMediaType convertHtmlCssMediaOptionsToCssMediaType(HtmlCssMediaOptions option)
            {
                switch (option)
                {
                    case HtmlCssMediaOptions.Screen:
                        return SelectPdf.HtmlToPdfCssMediaType.Screen;
                    case HtmlCssMediaOptions.Print:
                        return SelectPdf.HtmlToPdfCssMediaType.Print;
                    default:
                        return SelectPdf.HtmlToPdfCssMediaType.Screen;
                }
            }

            /// <summary>
            /// When no properties were given, Screen is used.
            /// </summary>
            private SelectPdf.HtmlToPdfCssMediaType getCssMediaTypeFromConversionProperties()
            {
                if (_conversionProperties != null)
                {
                    return convertHtmlCssMediaOptionsToCssMediaType(_conversionProperties.HtmlCssMediaOptions);
                }

                return SelectPdf.HtmlToPdfCssMediaType.Screen;
            }

            /// <summary>
            /// Sets the CSS media type, then the margins, orientation and page size from
            /// PrintSettings. Without PrintSettings all four margins are zero, and orientation and
            /// page size stay at SelectPdf's defaults.
            /// </summary>
            private void UpdateSelectPDFConverterOptions(SelectPdf.HtmlToPdf converter)
            {
                // Configure converter options
                converter.Options.CssMediaType = getCssMediaTypeFromConversionProperties();

                if (_conversionProperties != null && _conversionProperties.PrintSettings != null)
                {
                    PrintSettings printSettings = _conversionProperties.PrintSettings;

                    // The casts truncate: a margin of 1.5 gives 1.08, which becomes 1.
                    converter.Options.MarginBottom = (Int32)(printSettings.BottomMargin * INCH_TO_PIXEL_MULTIPLIER);
                    converter.Options.MarginLeft = (Int32)(printSettings.LeftMargin * INCH_TO_PIXEL_MULTIPLIER);
                    converter.Options.MarginRight = (Int32)(printSettings.RightMargin * INCH_TO_PIXEL_MULTIPLIER);
                    converter.Options.MarginTop = (Int32)(printSettings.TopMargin * INCH_TO_PIXEL_MULTIPLIER);

                    /* NOTE - By default, the orienation for SelectPdf is PdfPortrait, and its WebPageHeight and WebPageWidth are reversed for PdfPortrait.
                     * We need to modify the height and width only if we are dealing with the default settings ( Portrait ), else we will end up cutting off content for all other paper sizes.
                     */
                    bool isDefaultOrientation = false;
                    if (printSettings.Orientation == LANDSCAPE_ORIENTATION)
                    {
                        converter.Options.PdfPageOrientation = SelectPdf.PdfPageOrientation.Landscape;
                    }
                    else
                    {
                        converter.Options.PdfPageOrientation = SelectPdf.PdfPageOrientation.Portrait;
                        isDefaultOrientation = true;
                    }

                    double pageHeight, pageWidth;
                    // The paper size and the portrait flag choose the dimensions; the first out
                    // parameter is the height and the second the width.
                    ConvertorUtilities.GetPageDimensions(printSettings.PaperSize, isDefaultOrientation, out pageHeight, out pageWidth);

                    converter.Options.WebPageHeight = (int)pageHeight;
                    converter.Options.WebPageWidth = (int)pageWidth;
                }
                else
                {
                    converter.Options.MarginBottom = 0;
                    converter.Options.MarginLeft = 0;
                    converter.Options.MarginRight = 0;
                    converter.Options.MarginTop = 0;
                }
            }

            /// <summary>
            /// Counts the pages of a PDF rendered with SelectPdf's defaults, so margins, paper size
            /// and orientation from the print settings do not affect the count.
            /// </summary>
            protected override long getPageCount(Stream stream, ConversionProperties renderOptions)
            {
                SelectPdf.PdfDocument pdf = convertHTMLToPdfDocument(stream, applyConversionOptions: false);
                long pageCount = pdf.Pages.Count;
                pdf.Close();
                return pageCount;
            }

            /// <summary>
            /// The true argument turns on byte order mark detection, so input with a BOM is decoded
            /// by it; input without one is read as UTF-8.
            /// </summary>
            private string streamToString(Stream stream)
            {
                // The reader leaves the input stream open, so the base class can restore the
                // caller's stream position afterwards.
                using (TextReader textReader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, true))
                {
                    return textReader.ReadToEnd();
                }
            }
        }
        #endregion

        /// <summary>
        /// Converter exclusively used for converting the input data stream via the Meldanix File Conversion Service.
        /// </summary>
        internal class FCSConverter : Converter
        {
            /// <summary>
            /// Request options for the service, rebuilt on each conversion. Keys are added with
            /// Dictionary.Add, so each setter may run only once per call, or Add throws on the
            /// duplicate key.
            /// </summary>
            private Dictionary<string, string> _options;
            /// <summary>
            /// The content type expected in the service reply, set by the target-specific setter.
            /// It stays empty when no setter runs.
            /// </summary>
            private string _responseContentType = String.Empty;

            internal FCSConverter(DisplayType displayType, FileTypes fileType)
                : base(displayType, fileType)
            {
            }

            /// <summary>
            /// Builds the option set, then sends the input and page range to the service. Docx
            /// output is not sent to the service: a new WordConverter handles it locally through
            /// its public ConvertTo, which repeats the license and position handling. Failures are
            /// logged and give null.
            /// </summary>
            protected override FileStream performConversion(Stream originalStream, TargetFileType fileType, ConversionProperties conversionProperties)
            {
                _options = new Dictionary<string, string>();
                try
                {
                    _conversionProperties = conversionProperties;
                    _targetFileType = fileType;

                    setCommonOptions();

                    switch (fileType)
                    {
                        case TargetFileType.Pdf:
                        case TargetFileType.PdfA1a:
                        case TargetFileType.PdfA1b:
                            setPDFOptions();
                            break;
                        case TargetFileType.Tiff:
                            setImageOptions();
                            break;
                        case TargetFileType.Html:
                            setHTMLOptions();
                            break;
                        case TargetFileType.Docx:
                            ConverterFactory.WordConverter converter = new ConverterFactory.WordConverter(_originalDisplayType,
                                _originalFileType);
                            return converter.ConvertTo(originalStream, fileType, _conversionProperties);
                    }

                    // A new client is built for each call from FCSBaseUrl, which is set only when
                    // the configured URL was valid.
                    FCSClient client = new FCSClient(new Uri(FCSSettings.FCSBaseUrl));
                    return client.ConvertFile(originalStream, getPageRange(), _options, _responseContentType);

                }
                catch (Exception e)
                {
                    Logger.LogError(e.Message);
                }

                return null;
            }

            /// <summary>
            /// These run for every target, before the target-specific setter adds its own keys.
            /// </summary>
            private void setCommonOptions()
            {

                setDpi();
                setTimeZoneOffset();
                setPrintingOptions();
                setCSVOptions();
            }

            private void setCSVOptions()
            {
                if (_conversionProperties.ConvertingCSV)
                {
                    _options.Add("EXCELMODE", "CSV");
                }
            }

            /// <summary>
            /// Margins are sent as the raw PrintSettings values, without the 0.72 multiplier
            /// HTMLConverter applies. Portrait sends no orientation key.
            /// </summary>
            private void setPrintingOptions()
            {
                if (_conversionProperties != null && _conversionProperties.PrintSettings != null)
                {
                    PrintSettings printSettings = _conversionProperties.PrintSettings;
                    _options.Add("TEXT_MARGIN_BOTTOM", $"{printSettings.BottomMargin}");
                    _options.Add("TEXT_MARGIN_LEFT", $"{printSettings.LeftMargin}");
                    _options.Add("TEXT_MARGIN_RIGHT", $"{printSettings.RightMargin}");
                    _options.Add("TEXT_MARGIN_TOP", $"{printSettings.TopMargin}");
                    if (printSettings.Orientation == LANDSCAPE_ORIENTATION)
                    {
                        _options.Add("TEXT_PAGE_ORIENTATION", "LANDSCAPE");
                    }
                }
            }

            /// <summary>
            /// Whole hours become a sign, hours and minutes token. For example, 5 gives "05:00:00",
            /// split into "05", "00" and "00", and "0500" is sent; -3 gives "-0300". EMPTY_OFFSET
            /// sends "LOCAL".
            /// </summary>
            private void setTimeZoneOffset()
            {
                if (_conversionProperties.TimezoneOffset != MailConversionTimeZoneOffsetConfiguration.EMPTY_OFFSET)
                {
                    TimeSpan timeZoneOffset = new TimeSpan((Int32)_conversionProperties.TimezoneOffset, 0, 0);
                    string[] timeOffsetArray = timeZoneOffset.ToString().Split(':');
                    _options.Add("EMAIL_DATE_TIMEZONE_OFFSET", timeOffsetArray[0] + timeOffsetArray[1]);
                }
                else
                {
                    _options.Add("EMAIL_DATE_TIMEZONE_OFFSET", "LOCAL");
                }
            }

            /// <summary>
            /// The DPI is sent for every target, not only for images.
            /// </summary>
            private void setDpi()
            {
                _options.Add("GRAPHIC_DPI", _conversionProperties.Dpi.ToString());
            }

            /// <summary>
            /// A plain Pdf target sends no PDF_VERSION key, leaving the version to the service.
            /// </summary>
            private void setPDFOptions()
            {
                _responseContentType = "application/pdf";
                switch (_targetFileType)
                {
                    case TargetFileType.PdfA1a:
                        _options.Add("PDF_VERSION", "A1A");
                        break;
                    case TargetFileType.PdfA1b:
                        _options.Add("PDF_VERSION", "A1B");
                        break;
                }
            }

            /// <summary>
            /// Colour modes other than the three listed add no compression key, where the local
            /// converters throw instead.
            /// </summary>
            private void setImageOptions()
            {
                _responseContentType = "image/tiff";
                switch (_conversionProperties.ColorMode)
                {
                    case Aspose.Words.Saving.ImageColorMode.None:
                        _options.Add("TIFF_COMPRESSION", "LZW");
                        break;
                    case Aspose.Words.Saving.ImageColorMode.Grayscale:
                        _options.Add("TIFF_COMPRESSION", "LZW");
                        _options.Add("GRAPHIC_EFFECT", "GRAYSCALE");
                        break;
                    case Aspose.Words.Saving.ImageColorMode.BlackAndWhite:
                        _options.Add("TIFF_COMPRESSION", "GROUP4");
                        _options.Add("GRAPHICS_DITHER", "ON");
                        break;
                }
            }

            /// <summary>
            /// Without EmbeddedImages no image key is sent, leaving image handling to the service.
            /// </summary>
            private void setHTMLOptions()
            {
                _responseContentType = "text/html";
                if (_conversionProperties.HtmlFormatOptions == HtmlFormatOptions.EmbeddedImages)
                {
                    _options.Add("HTML_INLINE_IMAGES", "ON");
                }
            }

            /// <summary>
            /// Asks the service directly. The conversion properties are not sent, so the count does
            /// not reflect CSV mode or print settings.
            /// </summary>
            protected override long getPageCount(Stream stream, ConversionProperties renderOptions)
            {
                FCSClient client = new FCSClient(new Uri(FCSSettings.FCSBaseUrl));
                return client.GetPageCount(stream);
            }

            /// <summary>
            /// Service pages are one-based, so PageIndex 0 becomes "1" and 4 becomes "5". A
            /// negative index becomes "*", which requests all pages.
            /// </summary>
            private string getPageRange()
            {
                if (_conversionProperties.PageIndex > -1)
                {
                    return _conversionProperties.PageIndex + 1 + "";
                }

                return "*";
            }
        }
    }
}
