/*
 * Base log message that keeps nearly all of its fields as strings in one key/value dictionary, so
 * enumerating a message yields every field for formatters such as the JSON formatter. Typed
 * properties are views over that dictionary: numbers and time spans are written as text and parsed
 * back on read. Construction stamps the current managed thread, a minimum time span and the app
 * pool name from the process environment. SourceTime is taken from the local clock when the
 * message is created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Meldanix.Unity.Logging.Messages
{
    internal abstract class AbstractMessage : IMessage, IEnumerable<KeyValuePair<string, string>>, System.Collections.IEnumerable
    {
        /// <summary>
        /// Fixed en-US culture with user overrides turned off, shared by all messages and returned
        /// by CultureInfo.
        /// </summary>
        private static readonly CultureInfo EnUs = new CultureInfo("en-US", false);

        // dictionary to hold key/value pairs
        // example: key = Datasource, value = testdatasource
        private readonly Dictionary<string, string> _backingDictionary = new Dictionary<string, string>();
        private string _messageText = string.Empty;
        private long _threadId;

        protected AbstractMessage(MessageType messageType, string typeString)
        {
            Type = messageType;
            MessageTypeString = typeString;
            ThreadID = Thread.CurrentThread.ManagedThreadId;
            TimeSpan = TimeSpan.MinValue;
            // The key is stored even when the variable is unset, and then holds null.
            AppPoolName = System.Environment.GetEnvironmentVariable("APP_POOL_ID", EnvironmentVariableTarget.Process);
        }

        public string AppPoolName
        {
            get
            {
                if (!_backingDictionary.ContainsKey("AppPoolName"))
                {
                    return string.Empty;
                }
                return this["AppPoolName"];
            }
            private set
            {
                this["AppPoolName"] = value;
            }
        }

        public string Datasource
        {
            get { return this["Datasource"]; }
            set { this["Datasource"] = value; }
        }

        public string SessionGuid
        {
            get { return this["SessionGUID"]; }
            set { this["SessionGUID"] = value; }
        }

        /// <summary>
        /// The ID is kept as a number and mirrored as eight-digit hex text, e.g. 26 becomes
        /// 0x0000001A.
        /// </summary>
        public long ThreadID
        {
            get { return _threadId; }
            set
            {
                _threadId = value;
                this["ThreadID"] = string.Format("0x{0:X8}", _threadId);
            }
        }

        public string User
        {
            get { return this["User"]; }
            set { this["User"] = value; }
        }

        /// <summary>
        /// Gets the culture info.
        /// </summary>
        /// <value>The culture info.</value>
        public CultureInfo CultureInfo
        {
            get { return EnUs; }
        }

        /// <summary>
        /// Numeric getters return 0 when the key is missing or its text does not parse.
        /// </summary>
        public long LocalSequence
        {
            get
            {
                long value;
                long.TryParse(this["LocalSequence"], out value);
                return value;
            }
            set
            {
                this["LocalSequence"] = value.ToString();
            }
        }

        /// <summary>
        /// The text is kept in a field and also under the Message key, which the JSON formatter
        /// escapes specially.
        /// </summary>
        public string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                this["Message"] = value;
            }
        }

        public string MessageTypeString { get; }

        /// <summary>
        /// Gets the process id.
        /// </summary>
        /// <value>The process id.</value>
        public long ProcessID
        {
            get
            {
                long value;
                long.TryParse(this["ProcessID"], out value);
                return value;
            }

            set
            {
                this["ProcessID"] = value.ToString();
            }
        }

        public long Sequence
        {
            get
            {
                long value;
                long.TryParse(this["Sequence"], out value);
                return value;
            }
            set
            {
                this["Sequence"] = value.ToString();
            }
        }

        /// <summary>
        /// Stored under lower-case contextId, the key ContextWrapper reads to recover the context
        /// ID.
        /// </summary>
        public string ContextId
        {
            get { return this["contextId"]; }
            set { this["contextId"] = value; }
        }

        /// <summary>
        /// A missing or unparseable entry reads back as TimeSpan.Zero, because TryParse leaves the
        /// default value on failure.
        /// </summary>
        public TimeSpan TimeSpan
        {
            get
            {
                TimeSpan value;
                TimeSpan.TryParse(this["TimeSpan"], out value);
                return value;
            }
            set
            {
                this["TimeSpan"] = value.ToString();
            }
        }

        public MessageType Type { get; }

        /// <summary>
        /// Reading a missing key returns null, and writing replaces any value already stored under
        /// that key.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string s;
                _backingDictionary.TryGetValue(key, out s);
                return s;
            }
            set
            {
                _backingDictionary[key] = value;
            }
        }

        public DateTime SourceTime { get; }  = DateTime.Now;

        // IMessage interface methods
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A foreach over a message binds to this generic enumerator over the dictionary; the
        /// non-generic one throws NotSupportedException.
        /// </summary>
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _backingDictionary.GetEnumerator();
        }

        public string GetValue(string key, string defaultValue)
        {
            string s;
            _backingDictionary.TryGetValue(key, out s);
            return s;
        }
    }
}
