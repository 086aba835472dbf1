namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Delegates for Chromium events on HTML elements
    /// </summary>
    public delegate void ChromiumHtmlElementEventHandler(object sender);

    /// <summary>
    /// Delegates for Chromium events on HTML documents that are scrolling
    /// </summary>
    public delegate void ChromiumHtmlDocumentScrollEventHandler(int scrollLeft, int scrollTop);

    /// <summary>
    /// Delegates for Edge events on HTML elements
    /// </summary>
    public delegate void EdgeHtmlElementEventHandler(object sender);
}
