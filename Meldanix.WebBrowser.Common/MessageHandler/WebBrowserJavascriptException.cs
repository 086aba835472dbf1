/*
 * Copies a CefSharp JavascriptException's message and stack frames into a serializable snapshot.
 * Each frame becomes a WebBrowserJavascriptStackFrame, kept in the original order and exposed as a
 * read-only list.
 */
using System;
using System.Collections.Generic;
using CefSharp;

namespace Meldanix.WebBrowser.Common.MessageHandler
{
    [Serializable]
    public class WebBrowserJavascriptException : IWebBrowserJavascriptException
    {
        internal WebBrowserJavascriptException(JavascriptException exception)
        {
            Message = exception.Message;

            var stackTrace = new List<IWebBrowserJavascriptStackFrame>();
            foreach (var stackFrame in exception.StackTrace)
            {
                stackTrace.Add(new WebBrowserJavascriptStackFrame(stackFrame));
            }
            StackTrace = stackTrace;
        }

        public string Message { get; }

        public IReadOnlyList<IWebBrowserJavascriptStackFrame> StackTrace { get; }
    }
}
