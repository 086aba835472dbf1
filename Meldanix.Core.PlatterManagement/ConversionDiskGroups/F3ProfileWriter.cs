/*
 * Adapts a ProfileWriter to IF3ProfileWriter and forwards each call with its message, extras and
 * arguments.
 */
using System.Collections.Generic;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ProfileWriter : IF3ProfileWriter
    {
        private ProfileWriter _writer;

        public F3ProfileWriter(ProfileWriter writer)
        {
            _writer = writer;
        }

        public bool Begin(string message, IEnumerable<KeyValuePair<string, object>> extras, params object[] args)
        {
            // Each method passes LogLevel.Information, whatever level the wrapped writer was
            // created with, and returns the wrapped writer's result.
            return _writer.Begin(message, extras, LogLevel.Information, args);
        }

        public bool End(string message, IEnumerable<KeyValuePair<string, object>> extras, params object[] args)
        {
            return _writer.End(message, extras, LogLevel.Information, args);
        }

        public bool Write(string message, IEnumerable<KeyValuePair<string, object>> extras, params object[] args)
        {
            return _writer.Write(message, extras, LogLevel.Information, args);
        }
    }
}
