using System;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// The CefSharp PDF margin type a MarginType member stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MarginTypeAttribute : Attribute
    {
        public MarginTypeAttribute(CefSharp.CefPdfPrintMarginType cefMarginType)
        {
            CefMarginType = cefMarginType;
        }

        public CefSharp.CefPdfPrintMarginType CefMarginType { get; }
    }
}
