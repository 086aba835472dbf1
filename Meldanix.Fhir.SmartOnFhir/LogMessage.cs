/*
 * Carries one log entry as logger state. Level, profile and message live in a concurrent
 * dictionary that enumeration exposes as key/value pairs, while the format arguments are kept
 * apart in a get-only array. LoggerExtensions builds one of these for each call and later turns it
 * into text with FormatMessage.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Meldanix.Fhir.SmartOnFhir
{
    internal class LogMessage : IEnumerable<KeyValuePair<string,object>>
    {
        public LogLevel LogLevel 
        {
            get
            {
                // The level is stored as the enum itself, so its ToString name parses straight
                // back; a value that fails to parse yields LogLevel.None.
                return Enum.TryParse<LogLevel>(_backingDictionary[nameof(LogLevel)].ToString(), out LogLevel value) ? value : LogLevel.None;
            }
            set
            {
                _backingDictionary[nameof(LogLevel)] = value;
            }
        }

        public string Message 
        {
            get
            {
                // The indexer needs the key to exist. The constructor sets all three keys, and a
                // null message is stored as a null value, which ?. turns into a null string.
                return _backingDictionary[nameof(Message)]?.ToString();
            }
            set
            {
                _backingDictionary[nameof(Message)] = value;
            }
        }

        public string Profile
        {
            get
            {
                return _backingDictionary[nameof(Profile)]?.ToString();
            }
            set
            {
                _backingDictionary[nameof(Profile)] = value;
            }
        }

        public object[] MessageArguments
        {
            get;
        }

        //Used because we want to use the backing dictionary pattern when handling special logger enumerator responsibilities
        //Story here: https://github.com/NLog/NLog.Extensions.Logging/wiki/NLog-properties-with-Microsoft-Logging#how-nlog-receives-log-events-and-forwards-it-to-targets-via-rules
        //Example here: https://github.com/NLog/NLog.Extensions.Logging/blob/master/examples/netcore/NetCore2ConsoleApp/LoggerState.cs
        protected ConcurrentDictionary<string, object> _backingDictionary = new ConcurrentDictionary<string, object>();

        public LogMessage(LogLevel level, string profile, string message, params object[] args)
        {
            LogLevel = level;
            Profile = profile;
            Message = message;
            MessageArguments = args;
        }

        /// <summary>
        /// Enumerates only the dictionary, so consumers see the LogLevel, Profile and Message
        /// entries but never MessageArguments.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _backingDictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
