namespace Meldanix.Unity
{
    /// <summary>
    /// This is an implementation of <see cref="SearchableIndexedList{PrintFormat}"/> used for
    /// specifying PrintFormats/PrintOverlays when printing a document.
    /// </summary>
    public sealed class PrintFormatList : SearchableIndexedList<PrintFormat>
    {
        /// <summary>
        /// Internal constructor: callers get this list from PrintManagement.PrintFormats and do not
        /// create it.
        /// </summary>
        internal PrintFormatList() : base() { }
    }
}
