/*
 * Serializable copy of one CefSharp JavascriptStackFrame: the constructor reads the function name,
 * line, column and source name once, and the getter-only properties keep those values fixed.
 */
using System;
using CefSharp;

namespace Meldanix.WebBrowser.Common.MessageHandler
{
    [Serializable]
    public class WebBrowserJavascriptStackFrame : IWebBrowserJavascriptStackFrame
    {
        public WebBrowserJavascriptStackFrame(JavascriptStackFrame stackFrame)
        {
            FunctionName = stackFrame.FunctionName;
            LineNumber = stackFrame.LineNumber;
            ColumnNumber = stackFrame.ColumnNumber;
            SourceName = stackFrame.SourceName;
        }

        public string FunctionName { get; }

        public int LineNumber { get; }

        public int ColumnNumber { get; }

        public string SourceName { get; }
    }
}
