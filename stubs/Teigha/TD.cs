// Stand-in for Teigha.TD (a CAD system, not rebuilt): the drawing database, layout and PDF export
// types the drawing-to-PDF export names. No drawing file can be read and no PDF is written.
using System;
using Teigha.Core;

namespace Teigha.TD
{
    public static class TD_Db
    {
        public static void odInitialize(RxSystemServicesImpl systemServices) { }

        public static void odUninitialize() { }
    }

    public class ExHostAppServices
    {
        /// <summary>No drawing can be read: there is no CAD engine here.</summary>
        public OdDbDatabase readFile(string fileName)
        {
            throw new NotSupportedException("The CAD libraries are not part of this build.");
        }
    }

    public class OdDbObject : OdRxObject { }

    public class OdDbObjectId
    {
        public OdDbObject safeOpenObject()
        {
            throw new NotSupportedException("The CAD libraries are not part of this build.");
        }
    }

    public class OdDbDatabase : OdRxObject
    {
        public void startTransaction() { }

        public void endTransaction() { }

        public OdDbObjectId getLayoutDictionaryId()
        {
            // Returns an id that stands for no drawing: opening it throws, while the engine opens
            // the drawing's layout dictionary.
            return new OdDbObjectId();
        }
    }

    public class OdDbDictionaryIterator : OdRxObject
    {
        /// <summary>
        /// Always reports the end, so a walk over the layouts stops before any entry, while the
        /// engine's iterator visits each dictionary entry.
        /// </summary>
        public bool done() { return true; }

        public void next() { }

        public OdDbObjectId objectId() { return null; }
    }

    public class OdDbDictionary : OdDbObject
    {
        public OdDbDictionaryIterator newIterator()
        {
            return new OdDbDictionaryIterator();
        }
    }

    public class OdDbLayout : OdDbObject
    {
        public static OdDbLayout cast(OdDbObject value)
        {
            return value as OdDbLayout;
        }

        /// <summary>
        /// Gives zero margins, and below a zero paper size and an empty layout name, whatever the
        /// layout is, while the engine reads them from the layout.
        /// </summary>
        public void getPlotPaperMargins(out double left, out double bottom, out double right, out double top)
        {
            left = bottom = right = top = 0;
        }

        public void getPlotPaperSize(out double width, out double height)
        {
            width = height = 0;
        }

        public string getLayoutName() { return string.Empty; }
    }

    /// <summary>The export settings; only the database is kept, as the export reads it back.</summary>
    public class PDFExportParams : IDisposable
    {
        public enum PDFExportVersions { kPDFver17 = 17 }

        [Flags]
        public enum PDFExportFlags
        {
            kTTFTextAsGeometry = 2,
            kSHXTextAsGeometry = 4,
            kSimpleGeomOptimization = 8,
            kEnableLayers = 16,
            kIncludeOffLayers = 32,
            kUseHLR = 64,
            kFlateCompression = 128,
            kZoomToExtentsMode = 256
        }

        public enum ColorPolicy { kGrayscale = 2 }

        private OdDbDatabase _database;

        public void setVersion(PDFExportVersions version) { }
        public void setExportFlags(PDFExportFlags flags) { }
        public void setCreator(string creator) { }
        public void setProducer(string producer) { }
        public void setGeomDPI(uint dpi) { }
        public void setDatabase(OdDbDatabase database) { _database = database; }
        public OdDbDatabase database() { return _database; }
        public void setPageParams(OdGsPageParamsArray pageParams) { }
        public void setLayouts(OdStringArray layouts) { }
        public void setColorPolicy(ColorPolicy policy) { }
        public void setBackground(uint background) { }
        public void setOutput(OdStreamBuf output) { }

        public void Dispose() { }
    }

    public class OdPdfExport : OdRxObject
    {
        /// <summary>No PDF can be written here: every export fails with status 1.</summary>
        public uint exportPdf(PDFExportParams exportParams) { return 1U; }

        public string exportPdfErrorCode(uint errorCode)
        {
            return errorCode == 0U ? "eOk" : "The CAD libraries are not part of this build.";
        }
    }

    public class PdfExportModule : OdRxModule
    {
        public PdfExportModule(IntPtr pointer, bool ownsMemory) { }

        public OdPdfExport create() { return new OdPdfExport(); }
    }
}
