// Stand-in for Aspose.Cells: the workbook, its sheets, load and save options and format detection that
// part 139's Excel converter uses. No workbook can be read, detected, saved or rendered here: the
// stand-in does no conversion, and those calls throw.
using System;
using System.Collections.Generic;
using System.IO;

namespace Aspose.Cells
{
    public enum LoadFormat
    {
        Unknown,
        Csv
    }

    public enum SaveFormat
    {
        Tiff
    }

    public enum PrintingPageType
    {
        Default
    }

    internal static class StandIn
    {
        internal const string NoConversion = "The Aspose.Cells stand-in does no conversion: it cannot read, save or render a workbook.";
    }

    public class TxtLoadOptions
    {
        public TxtLoadOptions(LoadFormat loadFormat)
        {
            LoadFormat = loadFormat;
        }

        public LoadFormat LoadFormat { get; }
    }

    /// <summary>
    /// The pages a PDF save writes: PageCount pages from the zero-based PageIndex.
    /// </summary>
    public class PdfSaveOptions
    {
        public int PageIndex { get; set; }
        public int PageCount { get; set; }
    }

    public class FileFormatInfo
    {
        public LoadFormat LoadFormat { get; set; }
    }

    public static class FileFormatUtil
    {
        public static FileFormatInfo DetectFileFormat(Stream stream)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }
    }

    public class Worksheet
    {
    }

    public class Workbook : IDisposable
    {
        public Workbook(Stream stream)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        public Workbook(Stream stream, TxtLoadOptions loadOptions)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        public IList<Worksheet> Worksheets { get; } = new List<Worksheet>();

        public void Save(Stream stream, PdfSaveOptions saveOptions)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        public void Dispose()
        {
        }
    }
}

namespace Aspose.Cells.Rendering
{
    public enum TiffCompression
    {
        CompressionLZW,
        CompressionCCITT4
    }

    public class ImageOrPrintOptions
    {
        public SaveFormat SaveFormat { get; set; }
        public System.Drawing.Imaging.ImageFormat ImageFormat { get; set; }
        public int HorizontalResolution { get; set; }
        public int VerticalResolution { get; set; }
        public TiffCompression TiffCompression { get; set; }
        public System.Drawing.Imaging.PixelFormat PixelFormat { get; set; }
        public PrintingPageType PrintingPage { get; set; }
        public bool OnePagePerSheet { get; set; }
    }

    public class SheetRender
    {
        public SheetRender(Worksheet worksheet, ImageOrPrintOptions options)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        public int PageCount => 0;

        public void ToImage(int pageIndex, System.IO.Stream stream)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }
    }

    public class WorkbookRender
    {
        public WorkbookRender(Workbook workbook, ImageOrPrintOptions options)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        public void ToImage(System.IO.Stream stream)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }
    }

    public class SheetPrintingPreview
    {
        public SheetPrintingPreview(Worksheet worksheet, ImageOrPrintOptions options)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        public int EvaluatedPageCount => 0;
    }
}
