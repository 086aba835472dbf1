// Stand-in for Aspose.Pdf's page information and standard page sizes (in points, 1/72 in); and for its
// document and MHT load options. No document can be read or saved here: the stand-in does no
// conversion, and those calls throw.
using System;
using System.IO;

namespace Aspose.Pdf
{
    public class MhtLoadOptions
    {
    }

    public partial class Document : IDisposable
    {
        private const string NoConversion = "The Aspose.Pdf stand-in does no conversion: it cannot read or save a document.";

        public Document(Stream stream, MhtLoadOptions loadOptions)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void OptimizeResources()
        {
        }

        public void Save(Stream stream)
        {
            throw new NotSupportedException(NoConversion);
        }

        public void Dispose()
        {
        }
    }

    public class MarginInfo
    {
        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
    }

    public class PageInfo
    {
        public MarginInfo Margin { get; set; } = new MarginInfo();
        public bool IsLandscape { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public sealed class PageSize
    {
        public PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }

        public static PageSize PageLetter { get; } = new PageSize(612, 792);
        public static PageSize PageLegal { get; } = new PageSize(612, 1008);
        public static PageSize PageLedger { get; } = new PageSize(1224, 792);
        public static PageSize P11x17 { get; } = new PageSize(792, 1224);
        public static PageSize A3 { get; } = new PageSize(842, 1190);
        public static PageSize A4 { get; } = new PageSize(595, 842);
        public static PageSize B5 { get; } = new PageSize(499, 709);
    }
}
