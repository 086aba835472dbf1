/*
 * Declares writers for trace messages, with a level, a category and format parameters, and for
 * exceptions with a message.
 */
using System;
using System.ComponentModel;
using Microsoft.Extensions.Logging;

namespace Meldanix.Epic.Logging
{
    internal interface ITraceWriter
    {
        void Write(LogLevel traceLevel, string category, [Localizable(false)] string message, params object[] parameters);
    }

    internal interface IExceptionWriter
    {
        void WriteException(Exception exception, [Localizable(false)] string message);
    }
}
