using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Meldanix.Drawing;
using PIM;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Rendering.Common
{
    /// <summary>
    /// A packet used to communicate PDF property information.
    /// </summary>
    public class PDFProperties : TransmissionPacket
    {
        public PDFProperties()
        {
        }

        public Guid Key { get; set; }
        public int DPI { get; set; }
        public string File { get; set; }
        public string OutputFile { get; set; }
        /// <summary>
        /// Left null by the constructor. Commands that read several inputs need it assigned first.
        /// </summary>
        public List<String> InputFiles { get; set; }
        public Int64 PageCount { get; set; }
        /// <summary>
        /// Selects the operation to perform. IsCommandSuccessful reports back whether it succeeded.
        /// </summary>
        public PDFCommand PDFCommand { get; set; }
        public List<string> Fonts { get; set; }
        public Meldanix.Drawing.IImage Image { get; set; }
        public Meldanix.PDF.ImageRenderingProperties ImageRenderingProperties { get; set; }
        public bool BypassEditLicense { get; set; }
        public Meldanix.PDF.PageInfoProperties PageInfoProperties { get; set; }
        public Int64 PageNumber { get; set; }
        public Meldanix.PDF.PDFPacketProperties PacketGenerationProperties { get; set; }
        public Meldanix.PDF.PDFDocument.PDFContentType PDFContentType { get; set; }
        public List<Meldanix.PDF.MarkupRenderingInformation> MarkupFiles { get; set; }
        public List<Meldanix.PDF.WatermarkAttributes> Watermarks { get; set; }
        public List<Meldanix.PDF.PageAssemblyAttributes> PageAssemblies { get; set; }
        public bool IsCommandSuccessful { get; set; }
        public bool IsPDFPlugInAvailable { get; set; }
    }

    /// <summary>
    /// A packet used to communicate image property information.
    /// </summary>
    public class ImageProperties : TransmissionPacket
    {
        public ImageProperties()
        {
            // ResizeInfo starts non-null so resize commands can read its fields without a null
            // check. Its Constraint must be None when resizing by Percentage.
            ResizeInfo = new ResizeInfo();
            // IntPtr.Zero marks that no native pointer has been supplied yet.
            Pointer = IntPtr.Zero;
        }

        public IntPtr Pointer { get; set; }
        public string FinalImageFileName { get; set; }
        
        public Bitmap ImageData { get; set; }

        public long CompressionQuality { get; set; }
        public Guid Key { get; set; }
        public Guid ParameterImageKey { get; set; }
        public Meldanix.Drawing.BITMAPINFOHEADER BitmapInfoHeader { get; set; }
        public Meldanix.Drawing.BITMAPINFO BitmapInfo { get; set; }
        public ResizeInfo ResizeInfo { get; set; }
        public SizeF SizeF { get; set; }
        public CropRectangle CropRectangle { get; set; }
        public string SaveLocation { get; set; }
        public bool UseJpegSystemSetting { get; set; }
        public bool ScaleOverlay { get; set; }
        public Int32 SetYDPI { get; set; }
        public Int32 SetXDPI { get; set; }
        public UInt16 TiffImgOrientation { get; set; }
        public long Rotation { get; set; }
        public Meldanix.Drawing.OverlayProperties OverlayProperties { get; set; }
        public Int32 SkewAngle { get; set; }
        public Int32 DespeckleValue { get; set; }
        public Int32 Threshold { get; set; }
        public Meldanix.Drawing.BitDepth BitDepth { get; set; }
        public string File { get; set; }
        public bool ParseTiffHeader { get; set; }
        public Int64 Offset { get; set; }
        public Int64 Height { get; set; }
        public Int64 Width { get; set; }
        public Int64 XOrigin { get; set; }
        public Int64 YOrigin { get; set; }
        public Meldanix.Drawing.ResizeStyle ResizeStyle { get; set; }
        public Int64 PageNumber { get; set; }
        /// <summary>
        /// Keyed by a long value so the headers come back in ascending key order.
        /// </summary>
        public SortedDictionary<long, Meldanix.Drawing.TiffHeaderInfo> TiffHeaders { get; set; }
        /// <summary>
        /// Selects which operation the receiving process runs. Only the properties that command
        /// reads need to be filled in. The rest keep their defaults.
        /// </summary>
        public Command ImageCommand { get; set; }
        public Meldanix.Drawing.ImageFileType ImageFileType { get; set; }
        public Size Size { get; set; }
        public bool PreventSizeReduction { get; set; }
        public bool QualityReduced { get; set; }
        public Int32 XPos { get; set; }
        public Int32 YPos { get; set; }
        public Color Color { get; set; }
        public bool EraseInsideRectangle { get; set; }
        public Meldanix.Drawing.ImageOperation ImageOperation { get; set; }
        public Meldanix.Drawing.GDIRasterOpCode RasterOperation { get; set; }
        public Meldanix.Drawing.AliasType AliasType { get; set; }
        public ProxyRedactions ProxyRedactions { get; set; }
        public ProxyAnnotationCollection ProxyAnnotations { get; set; }
        public Meldanix.Drawing.ImageInformation ImageInformation { get; set; }
    }

    /// <summary>
    /// Class definition for property that is used to crop an image
    /// </summary>
    public class CropRectangle
    {
        /// <summary>
        /// Crop rectangle x position
        /// </summary>
        public Int32 XOrigin { get; set; }

        /// <summary>
        /// Crop rectangle y position
        /// </summary>
        public Int32 YOrigin { get; set; }

        /// <summary>
        /// Crop rectangle width
        /// </summary>
        public Int32 Width { get; set; }

        /// <summary>
        /// Crop rectangle height
        /// </summary>
        public Int32 Height { get; set; }

        /// <summary>
        /// No parameterless constructor is declared, so every instance must be given all four
        /// values. Width and height are not validated and may be zero or negative.
        /// </summary>
        public CropRectangle(Int32 x, Int32 y, Int32 w, Int32 h)
        {
            XOrigin = x;
            YOrigin = y;
            Width = w;
            Height = h;
        }
    }

    /// <summary>
    /// Class definition for property that is used to resize an image
    /// </summary>
    public class ResizeInfo
    {
        /// <summary>
        /// Defines the method by which an image is resized
        /// </summary>
        public Meldanix.Drawing.ResizeMethod ResizeMethod { get; set; }

        /// <summary>
        /// The new width of the image
        /// </summary>
        public Int64 Width { get; set; }

        /// <summary>
        /// The new height of the image
        /// </summary>
        public Int64 Height { get; set; }

        /// <summary>
        /// The percentage by which to resize the image
        /// </summary>
        public Int64 Percentage { get; set; }

        /// <summary>
        /// Indicates whether the original ratio should be validated when resizing the image with the Width and Height methods
        /// </summary>
        public bool MaintainAspectRatio { get; set; }

        /// <summary>
        /// Specifies the method to be used when resizing an image. Resizing by percentage requires None as a constraint.
        /// </summary>
        public Meldanix.Drawing.ResizeConstraint Constraint { get; set; }
    }

    /// <summary>
    /// Class defining the resize properties for a browser instance.
    /// </summary>
    public class BrowserResizeProperties
    {
        /// <summary>
        /// Size is fixed at construction. A new packet is needed for each resize.
        /// </summary>
        public BrowserResizeProperties(Size size)
        {
            Size = size;
        }

        public Size Size { get; }
    }

    /// <summary>
    /// Class defining the initialize properties for a browser instance.
    /// </summary>
    public class BrowserInitializeProperties
    {
        /// <summary>
        /// All values are fixed at construction. CultureInfo may be null, and nothing here checks
        /// it.
        /// </summary>
        public BrowserInitializeProperties(string browserTempFolder, string tempHTMLFileForRead, 
            CultureInfo cultureInfo, bool handleHtmlObjectProxyOnLoad)
        {
            BrowserTempFolder = browserTempFolder;
            TempHTMLFileForRead = tempHTMLFileForRead;
            CultureInfo = cultureInfo;
            HandleHtmlObjectProxyOnLoad = handleHtmlObjectProxyOnLoad;
        }

        public string BrowserTempFolder { get; }
        public string TempHTMLFileForRead { get; }
        public CultureInfo CultureInfo { get; }
        public bool HandleHtmlObjectProxyOnLoad { get; }
    }

    /// <summary>
    /// Class defining the async method properties for a browser instance.
    /// </summary>
    public class BrowserExecuteMethodProperties
    {
        /// <summary>
        /// Parameters is kept as passed, not copied. Changing the array after construction changes
        /// what gets sent.
        /// </summary>
        public BrowserExecuteMethodProperties(string method, object[] parameters)
        {
            Method = method;
            Parameters = parameters;
        }

        public string Method { get; }
        public object[] Parameters { get; }
        /// <summary>
        /// Filled in by the receiving side after Method runs with Parameters, and read back by the
        /// sender.
        /// </summary>
        public object Result { get; set; }
    }

    /// <summary>
    /// Class defining the execute script async properties for a browser instance.
    /// </summary>
    public class BrowserRunScriptProperties
    {
        /// <summary>
        /// A null timeout means no timeout value was supplied with the script.
        /// </summary>
        public BrowserRunScriptProperties(string script, TimeSpan? timeout)
        {
            Script = script;
            Timeout = timeout;
        }

        public string Script { get; }

        public TimeSpan? Timeout { get; }

        /// <summary>
        /// Filled in by the receiving side with the script's return value.
        /// </summary>
        public object Result { get; set; }
    }

    /// <summary>
    /// Class defining write file properties.
    /// </summary>
    public class BrowserWriteFileProperties
    {
        public BrowserWriteFileProperties(string tempFileForWrite)
        {
            TempFileForWrite = tempFileForWrite;
        }

        public string TempFileForWrite { get; }
    }
    
    /// <summary>
    /// Class defining the properties of a browser instance.
    /// </summary>
    public class BrowserProperties : TransmissionPacket
    {
        /// <summary>
        /// GUID and BrowserCommand are get-only, so each packet targets one browser instance with
        /// one command. A new packet is needed to send a different command.
        /// </summary>
        public BrowserProperties(string guid, BrowserCommand browserCommand)
        {
            GUID = guid;
            BrowserCommand = browserCommand;
        }

        public string GUID { get; }

        public BrowserCommand BrowserCommand { get; }

        /// <summary>
        /// Each command reads its own properties object. Only the one that matches BrowserCommand
        /// needs to be set, and the others may stay null.
        /// </summary>
        public BrowserExecuteMethodProperties BrowserExecuteMethodProperties { get; set; }

        public BrowserInitializeProperties BrowserInitializeProperties { get; set; }

        public BrowserResizeProperties BrowserResizeProperties { get; set; }

        public BrowserRunScriptProperties BrowserRunScriptProperties { get; set; }

        public BrowserWriteFileProperties BrowserWriteFileProperties { get; set; }
    }

    /// <summary>
    /// A packet used to communicate Meldanix.Drawing.Redactions property information.
    /// </summary>
    public class ProxyRedactions
    {
        /// <summary>
        /// Define annotations to be processed
        /// </summary>
        public List<ProxyImageModifications> Annotations = new List<ProxyImageModifications>();

        /// <summary>
        /// Used to determine whether the annotations should be applied in grayscale or color
        /// </summary>
        public bool UseColor { get; set; }

        /// <summary>
        /// Determine whether the image should be converted to bitonal before applying annotations
        /// </summary>
        public bool ConvertRedactionToBitonal { get; set; }

        /// <summary>
        /// The directory to store temporary files used to process annotations
        /// </summary>
        public string TempDirectory { get; set; } = string.Empty;

        /// <summary>
        /// The format to save the image in after applying the annotations.
        /// </summary>
        public Meldanix.Drawing.ImageFileType SaveFormat { get; set; } = Meldanix.Drawing.ImageFileType.TIFF;

        /// <summary>
        /// The extension to apply for the final image
        /// </summary>
        public string SaveFormatExtension { get; set; } = "tif";

        /// <summary>
        /// Indicates the call is being made from onbase unity
        /// </summary>
        public bool FromUnity { get; set; }
    }

    /// <summary>
    /// A packet used to communicate annotation property information.
    /// </summary>
    public class ProxyAnnotation : IDisposable
    {
        public ProxyAnnotation()
        {
            // Properties starts non-null so Dispose can release it without a null check, as long
            // as callers do not replace it with null.
            Properties = new Meldanix.Rendering.Annotations.AnnotationProperties();
        }

        /// <summary>
        /// The properties defining the annotation to apply
        /// </summary>
        public Meldanix.Rendering.Annotations.AnnotationProperties Properties { get; set; }

        /// <summary>
        /// Indicates a file path to the source image
        /// </summary>
        public string SourceImageAsFilePath { get; set; }

        #region IDisposable Support
        /// <summary>
        /// Guards against disposing Properties twice when Dispose is called more than once.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls
        
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Properties is only released on an explicit Dispose. No finalizer is declared, so
                // an undisposed ProxyAnnotation leaves its properties for the garbage collector.
                if (disposing)
                {
                    // Dispose throws NullReferenceException if Properties was set to null after
                    // construction.
                    Properties.Dispose();
                }

                // The flag is set even when disposing is false, so a later Dispose(true) will not
                // release Properties.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Disposes of the object and its resources.
        /// </summary>
        public void Dispose()
        {
            // GC.SuppressFinalize is not called because the class declares no finalizer.
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// A packet used to communicate information about a set of annotations to apply to the same image
    /// </summary>
    public class ProxyAnnotationCollection
    {
        /// <summary>
        /// Indicates a set of annotations being applied to the same image
        /// </summary>
        public List<ProxyAnnotation> Annotations { get; set; } = new List<ProxyAnnotation>();

        /// <summary>
        /// The temporary directory to store intermediary files
        /// </summary>
        public string TempDirectory { get; set; }

        /// <summary>
        /// Indicates whether a color bitmap is required
        /// </summary>
        public bool RequireColorBitmap { get; set; }

        /// <summary>
        /// Indicates a file path to the image to apply annotations to
        /// </summary>
        public string TargetImageAsFilePath { get; set; }
    }

    /// <summary>
    /// A packet used to communicate information about the markup to apply to an image
    /// </summary>
    public class ProxyImageModification
    {
        public ProxyImageModification()
        {
            // Properties starts non-null so the receiver can read options without a null check.
            Properties = new Meldanix.Drawing.ImageModificationProperties();
        }

        /// <summary>
        /// A collection of options to define how to apply this annotation
        /// </summary>
        public Meldanix.Drawing.ImageModificationProperties Properties { get; set; }

        /// <summary>
        /// Specifies a file path to the markup to apply
        /// </summary>
        public string PathToMarkup { get; set; }
    }

    /// <summary>
    /// A packet used to communicate information about the set of markups to apply to an image
    /// </summary>
    public class ProxyImageModifications
    {
        /// <summary>
        /// Specifies the path to the image
        /// </summary>
        public string PathToImage { get; set; }

        /// <summary>
        /// A collection of markup/annotations to apply
        /// </summary>
        public List<ProxyImageModification> Modifications { get; set; }
    }

    /// <summary>
    /// Various utilities for remoting support
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Finds the path to the directory being used as temporary
        /// </summary>
        /// <returns></returns>
        public static String TempDirectory()
        {
            // ONBASETEMP takes precedence over the system TEMP variable, so a product-specific
            // temp folder can be configured without changing the user's environment.
            string tmpDir = Environment.GetEnvironmentVariable("ONBASETEMP");
            // An empty value is treated the same as unset, so ONBASETEMP="" still falls back to
            // TEMP.
            if (String.IsNullOrEmpty(tmpDir))
            {
                tmpDir = Environment.GetEnvironmentVariable("TEMP");
            }
            // May return null when both variables are missing. Callers that combine this with
            // other paths must allow for that.
            return tmpDir;
        }

        /// <summary>
        /// Get a unique file name
        /// </summary>
        /// <returns></returns>
        public static string GetUniqueTempFile()
        {
            // Builds "<temp dir>\<new guid>.tmp". A fresh Guid per call keeps names from colliding
            // between processes that share the folder. If neither ONBASETEMP nor TEMP is set,
            // TempDirectory returns null and the result becomes a rooted name like "\3f2a....tmp"
            // on the current drive.
            return TempDirectory() + @"\" + Guid.NewGuid().ToString() + ".tmp";
        }
    }

    /// <summary>
    /// Browser commands to be executed during destination load method.
    /// </summary>
    public enum BrowserCommand
    {
        /// <summary>
        /// The values are implicitly numbered from zero. Inserting or reordering members renumbers
        /// the ones after them, so every process exchanging these packets must be built from the
        /// same definition.
        /// </summary>
        Initialize,
        Dispose,
        Resize,
        ExecuteMethod,
        RunScript,
        ScreenshotPNG,
        PrintToPDF
    }

    /// <summary>
    /// Possible image commands that can be executed during destination load method.
    /// </summary>
    public enum Command
    {
        /// <summary>
        /// The values are implicitly numbered from zero, so new commands belong at the end to keep
        /// existing numbers stable. None is the default for an unset ImageCommand.
        /// </summary>
        None,
        FromBitmap,
        Load,
        SaveToFile,
        SaveToMemoryStream,
        Dispose,
        FlipX,
        FlipY,
        Rotate,
        Deskew,
        Despeckle,
        ResizeHeightWidth,
        ResizeOnStyle,
        SetCropRectangle,
        ConvertToFaxableImage,
        OverlayImage,
        SetDPI,
        SetXDpi,
        SetYDpi,
        DetectColor,
        GetBitmapInfoHeader,
        GetQualityReduced,
        GetOriginalImageSize,
        GetCurrentImageSize,
        GetOriginalBitsPerPixel,
        GetCurrentBitsPerPixel,
        GetTiffImgOrientation,
        ColorGray,
        CreateThumbnail,
        DiffusionColor,
        DiffusionMono,
        DitherBayerMono,
        DitherHalftoneMono,
        DitherOctreeColor,
        DitherMedianCutColor,
        DitherThresholdMono,
        EraseRectangle,
        PromoteTo24Bits,
        PromoteTo32Bits,
        PromoteTo8Bits,
        Invert,
        Resize,
        ResizeBicubic,
        ResizeOnBounds,
        ResizeOnHeight,
        ResizeOnPercentage,
        ResizeOnWidth,
        ResizeToGray,
        ResizeWithInterpolation,
        CreateCopy,
        GetCropRectangle,
        GetBitmapInfo,
        MergeImage,
        CreateBitmap,
        SetRasterOperation,
        ProcessRedactions,
        ProcessAnnotations
    }

    /// <summary>
    /// Possible PDF commands that can be executed.
    /// </summary>
    public enum PDFCommand
    {
        /// <summary>
        /// None is zero and is the default for an unset PDFCommand. Append new members rather than
        /// inserting them, so the existing numbers stay the same.
        /// </summary>
        None,
        Dispose,
        GetPageCount,
        EnumerateAvailableFonts,
        GetImage,
        GeneratePacket,
        ConvertXPSToPDF,
        CreatePDF,
        CreateTiffFromPDFStream,
        ProcessPDF,
        GetPageInfo,
        GetPDFFromStream,
        ApplyMarkupsToPDF
    }

    public enum HtmlCssMediaOptions
    {
        Screen,
        Print,
        screenOnStyles,
        screen = Screen,
    }
}
