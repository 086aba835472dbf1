using System;
using System.Collections.Generic;

namespace Meldanix.WebBrowser.Common.MessageHandler
{
    /// <summary>
    /// Interface containing information of a JS Exception
    /// </summary>
    public interface IWebBrowserJavascriptException
    {
        /// <summary>
        /// Message describes the thrown script error; StackTrace lists its frames, innermost
        /// presumably first.
        /// </summary>
        string Message { get; }
        IReadOnlyList<IWebBrowserJavascriptStackFrame> StackTrace { get; }
    }

    /// <summary>
    /// Interface containing information of a frame in a JS
    /// </summary>
    public interface IWebBrowserJavascriptStackFrame
    {
        /// <summary>
        /// Each frame locates a call by function, source name, line and column.
        /// </summary>
        string FunctionName { get; }
        int LineNumber { get; }
        int ColumnNumber { get; }
        string SourceName { get; }
    }
}
