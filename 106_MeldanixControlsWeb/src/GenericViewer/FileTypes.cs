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
        Default = 61,
        Dialogic = 62,
        Dicom = 63,
        Document = 64,
        DocumentOnly = 65,
        ESRI = 66,
        Element = 67,
        ExternalOLE = 68,
        Folders = 69,
        GalleryCollection = 70,
        Keywords = 71,
        Locations = 72,
        M4A = 73,
        MPEG1 = 74,
        Mailbox = 75,
        Mailboxes = 76,
        OleObject = 77,
        OpenDocument = 78,
        PDFAuto = 79,
        PDFOrigRevision = 80,
        Package = 81,
        Unity = 82,
        VNADicom = 83,
        Video = 84,
        Voice = 85,
        WebPage = 86,
        Excel = MsExcel,
        Invalid = Undefined,
        PDF = Pdf,
        PhysicalRecords = PhysicalRecord,
        PowerPoint = MsPowerPoint,
        RTF = Rtf,
        TIFF = Image,
        WaveFile = WAVAudio,
        Word = MsWord,
        WordDoc = MsWord,
    }
}
