/*
 * Declares Write overloads that take an error code and message, with optional module, class and
 * method names, full-stack or frame-skip options, or an Exception with an optional error id; each
 * returns bool. WriteMessage takes a format and arguments.
 */
using System;

namespace Meldanix.PlatterManagement.Core.Logging
{
    internal interface IErrorViewerWriter
    {
        bool Write(int errorCode, string moduleName, string className, string methodName, string message);

        bool Write(int errorCode, string message);

        bool Write(int errorCode, string message, bool displayFullStack);

        bool Write(int errorCode, string message, int skipFrameCnt);

        bool Write(Exception exception, string errorId = null);

        bool Write(Exception exception, bool displayFullStack, string errorId = null);

        void WriteMessage(string formattedMessage, params object[] parameters);
    }
}
