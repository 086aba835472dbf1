namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Defines the different mapped values of margin types
    /// </summary>
    public enum MarginType
    {
        /// <summary>
        /// Each member maps to a CefSharp PDF margin type, so members and attributes must stay
        /// paired.
        /// </summary>
        [MarginType(CefSharp.CefPdfPrintMarginType.Default)]
        Default,
        [MarginType(CefSharp.CefPdfPrintMarginType.None)]
        None,
        [MarginType(CefSharp.CefPdfPrintMarginType.Custom)]
        Custom
    }
}
