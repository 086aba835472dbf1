/*
 * Lists the file types a document can have as a long-backed enum; its numbers have gaps, and the
 * members after Word2007 are aliases that reuse earlier values rather than adding new ones.
 */
namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// The file type of a document.
    /// </summary>
    public enum FileTypes : long
    {
        /// <summary>
        /// A long-backed enum whose numbering differs from DisplayType after 31.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The numbers skip values such as 3 and 5 to 9, so casting an unlisted number gives a
        /// value that Enum.IsDefined rejects.
        /// </summary>
        Text = 1,
        Image = 2,
        Executable = 4,
        HPPcl = 10,
        MsWord = 12,
        MsExcel = 13,
        MsPowerPoint = 14,
        Rtf = 15,
        Pdf = 16,
        Html = 17,
        AVIMovie = 18,
        QTMovie = 19,
        WAVAudio = 20,
        PCLFilter = 21,
        ElectronicForm = 24,
        VirtualEForm = 27,
        DynamicDocument = 28,
        AFP = 29,
        PclDictionary = 30,
        DJDE = 31,
        /// <summary>
        /// XML and PclFullSize are swapped relative to DisplayType (32/33).
        /// </summary>
        XML = 32,
        PclFullSize = 33,
        MSOutlook = 35,
        PclSelfContain = 36,
        PclOld = 37,
        PhysicalRecord = 39,
        LotusNotes = 40,
        HtmlUnicode = 43,
        SpicerDocument = 44,
        HPPcl2 = 46,
        HL7Waveform = 48,
        UnityFormHtml = 57,
        UnityFormImage = 58,
        /// <summary>
        /// Custom is 59 here.
        /// </summary>
        Custom = 59,
        CSV = 60,
        Dialogic = 61,
        Dicom = 62,
        Document = 63,
        DocumentOnly = 64,
        ESRI = 65,
        Element = 66,
        ExternalOLE = 67,
        Folders = 68,
        GalleryCollection = 69,
        Keywords = 70,
        Locations = 71,
        M4A = 72,
        MPEG1 = 73,
        Mailbox = 74,
        Mailboxes = 75,
        OleObject = 76,
        OpenDocument = 77,
        PDFAuto = 78,
        PDFOrigRevision = 79,
        Package = 80,
        Unity = 81,
        VNADicom = 82,
        Video = 83,
        Voice = 84,
        WebPage = 85,
        /// <summary>
        /// Word2007 has its own value, 86, while the Word and WordDoc aliases both equal MsWord,
        /// 12.
        /// </summary>
        Word2007 = 86,
        /// <summary>
        /// Each alias shares its target's number, so ToString on such a value may return any of the
        /// names; for example, 0 may print as Undefined, Default or Invalid.
        /// </summary>
        Default = Undefined,
        Excel = MsExcel,
        Invalid = Undefined,
        PDF = Pdf,
        PhysicalRecords = PhysicalRecord,
        PowerPoint = MsPowerPoint,
        RTF = Rtf,
        /// <summary>
        /// TIFF equals Image (2), so a switch cannot have case labels for both.
        /// </summary>
        TIFF = Image,
        WaveFile = WAVAudio,
        Word = MsWord,
        WordDoc = MsWord,
    }
}
