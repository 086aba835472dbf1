/*
 * Enumerates display types as long values that the viewer uses to choose how a document is
 * rendered. The numbering has gaps, and four upper- or mixed-case names are aliases that share
 * another member's value.
 */
namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// The display type used by the viewer to render a document.
    /// </summary>
    public enum DisplayType : long
    {
        /// <summary>
        /// Zero, so an uninitialized DisplayType field reads as Undefined, not Default.
        /// </summary>
        Undefined = 0,
        Text = 1,
        Image = 2,
        KeyView = 3,
        Executable = 4,
        Database = 5,
        Monarch = 6,
        Reserved_01 = 7,
        /// <summary>
        /// Values jump from 7 to 10; casting 8 or 9 gives an unnamed value whose ToString is just
        /// the number.
        /// </summary>
        HPPcl = 10,
        VIP = 11,
        OleServer = 12,
        OleActivePage = 14,
        Pdf = 16,
        Html = 17,
        PCLFilter = 21,
        HitHighlights = 23,
        ElectronicForm = 24,
        VirtualEForm = 27,
        DynamicDocument = 28,
        AFP = 29,
        PclDictionary = 30,
        DJDE = 31,
        PclFullSize = 32,
        Xml = 33,
        Verity = 34,
        Outlook = 35,
        PclSelfContain = 36,
        PclOld = 37,
        PhysicalRecord = 39,
        LotusNotes = 40,
        InternalXml = 41,
        PendingVerity = 42,
        HtmlUnicode = 43,
        SpicerDocument = 44,
        HPPcl2 = 46,
        HL7WaveForm = 48,
        DICOMStudy = 50,
        XDP = 51,
        UnityFormHtml = 56,
        Custom = 57,
        CAD = 58,
        CADForge = 59,
        CSV = 60,
        DICOM = 61,
        /// <summary>
        /// Default is 62, not zero, so it is never the implicit value of an unset field.
        /// </summary>
        Default = 62,
        Document = 63,
        DocumentOnly = 64,
        DocumentsOnly = 65,
        DragAndDropCaptureThumbnail = 66,
        EForm = 67,
        Envelopes = 68,
        Excel = 69,
        Folder = 70,
        GalleryCollection = 71,
        KeywordRecord = 72,
        MultiPageTIFF = 73,
        NotApplicable = 74,
        OLE = 75,
        OfficeDocument = 76,
        OpenDocument = 77,
        /// <summary>
        /// PDF2 (78) is a separate value from Pdf (16), not an alias.
        /// </summary>
        PDF2 = 78,
        Package = 79,
        PowerPoint = 80,
        RTF = 81,
        TIFF = 82,
        Txt = 83,
        Unity = 84,
        VNADicom = 85,
        Visio = 86,
        WordDoc = 87,
        DISPLAY_TYPE_QPDOC = 88,
        DISPLAY_TYPE_EPLM = 89,
        DISPLAY_TYPE_HWXML = 90,
        /// <summary>
        /// These are aliases, so HTML equals Html (17), and ToString on 17 may return either name.
        /// </summary>
        HTML = Html,
        PDF = Pdf,
        XML = Xml,
        /// <summary>
        /// Tiff aliases TIFF (82), not Image (2).
        /// </summary>
        Tiff = TIFF,
    }
}
