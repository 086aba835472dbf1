namespace Meldanix.WorkView
{
    /// <summary>
    /// Indicates the type of data this handler should display.
    /// </summary>
    public enum DisplayDataContentType : long
    {
        /// <summary>
        /// Zero is Text, so an unset content type means plain text.
        /// </summary>
        Text = 0,
        HTML = 1,
        MicrosoftExcel = 2,
        RTF = 3,
        ImageTif = 4,
        ImagePng = 5,
        ImageJpg = 6,
        PDF = 7,
        MicrosoftWord = 8,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Excel = 9,
        MSWordFormat = 10,
        Unknown = 11,
        UnknownAlpha = 12,
        UnknownIndexed = 13,
        // The web controller's names: a docx (Word) and an rtf download.
        OpenXMLWord = MicrosoftWord,
        RichText = RTF,
    }
}
