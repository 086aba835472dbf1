/*
 * Lists browser kinds, some of which are aliases that share a value.
 */
namespace Meldanix.Applications.Web
{
    public enum BrowserType
    {
        IE,
        Firefox,
        Safari,
        Chrome,
        ChromeOniOS,
        Edge,
        EdgeOniOS,
        MeldanixMobile,
        Unknown,
        EdgeHTML,
        InternetExplorer,
        None,
        Opera,
        /// <summary>
        /// These aliases reuse earlier values, so Gecko == Firefox and Explorer == IE.
        /// InternetExplorer has its own value, 10, and is not equal to IE.
        /// </summary>
        IEWeb = IE,
        ChromeIOS = ChromeOniOS,
        EdgeIOS = EdgeOniOS,
        Explorer = IE,
        Gecko = Firefox,
    }
}
