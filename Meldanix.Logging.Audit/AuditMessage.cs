using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.Audit
{
    /// <summary>
    /// Audit message on a plain Dictionary; it is not thread-safe, unlike MessageObject.
    /// </summary>
    public class AuditMessage : IMessage
    {
        #region Private Fields

        /// <summary>
        /// Internal structure that holds all events specific to the Log Message.
        /// These can auto expand based on Indexing.
        /// Index and ReIndex are the only means to store and get anything from this table.
        /// It was decided to not expose this object to the outside for better security
        /// of this class.
        /// </summary>
        private Dictionary<string, object> _backingDictionary;
        /// <summary>
        /// The profile is fixed at this value because the Profile setter does nothing.
        /// </summary>
        private const string DEFAULT_PROFILE = "OnBase";
        private const long DEFAULT_WORKSTATION_ID = 101L;

        /// <summary>
        /// This message does not have an event id.  Because of this,
        /// it is not thread safe.  Use a MessageEvents with events to make
        /// this message thread safe.
        /// </summary>
        public AuditMessage()
        {
            _backingDictionary = new Dictionary<string, object>();
            // Timestamp is set here so its getter can cast without a null check.
            Timestamp = DateTimeOffset.Now;
            this["Profile"] = DEFAULT_PROFILE;
            // New audit messages start at Error level.
            this.LogLevel = LogLevel.Error;
        }

        #endregion Private Fields

        #region Public Properties

        public long WorkstationId
        {
            get
            {
                // Falls back to 101 when no workstation was set; the stored value must be a boxed
                // long.
                return (long)this.GetValue("WorkstationId", DEFAULT_WORKSTATION_ID);
            }
            set
            {
                this["WorkstationId"] = value;
            }
        }

        public long UserId
        {
            get
            {
                // The indexer gives null for a missing key, so reading this before it is set
                // throws on the unboxing cast; Action and SubAction behave the same way.
                return (long)this["UserId"];
            }
            set
            {
                this["UserId"] = value;
            }
        }

        public DateTimeOffset Timestamp
        {
            get
            {
                return (DateTimeOffset)this["Timestamp"];
            }
            internal set
            {
                this["Timestamp"] = value;
            }
        }

        public long Action
        {
            get
            {
                return (long)this["Action"];
            }
            set
            {
                this["Action"] = value;
            }
        }

        public long SubAction
        {
            get
            {
                return (long)this["SubAction"];
            }
            set
            {
                this["SubAction"] = value;
            }
        }

        public AuditSeverity SeverityFlag
        {
            get
            {
                AuditSeverity severity;
                // A SeverityFlag that was never set gives a null value, and calling ToString on it
                // throws NullReferenceException; a stored name that fails to parse gives Success
                // (0).
                Enum.TryParse<AuditSeverity>(this["SeverityFlag"].ToString(), out severity);
                return severity;
            }
            set
            {
                this["SeverityFlag"] = value.ToString();
            }
        }
        public string Profile
        {
            get
            {
                // Only CreateFromDictionary or the indexer can change the stored profile.
                return (string)this.GetValue("Profile", DEFAULT_PROFILE);
            }
            set
            {
                // No-Op since message cannot change profile
            }
        }

        public string Message
        {
            get
            {
                return (string)this.GetValue("Message", string.Empty);
            }
            set
            {
                this["Message"] = value;
            }
        }

        /// <summary>
        /// Audit messages never carry format arguments.
        /// </summary>
        public object[] MessageArguments { get { return null; } }

        public Exception Exception
        {
            get
            {
                return (Exception)this.GetValue("Exception", null);
            }
            set
            {
                this["Exception"] = value;
            }
        }

        public string ServerIP
        {
            get
            {
                return (string)this.GetValue("ServerIP", string.Empty);
            }
            set
            {
                this["ServerIP"] = value;
            }
        }

        public string SourceIP
        {
            get
            {
                return (string)this.GetValue("SourceIP", string.Empty);
            }
            set
            {
                this["SourceIP"] = value;
            }
        }

        /// <summary>
        /// Tenant Identifier
        /// </summary>
        public string TenantId
        {
            get
            {
                return (string)this.GetValue("TenantId", string.Empty);
            }
            set
            {
                this["TenantId"] = value;
            }
        }

        /// <summary>
        /// Internal IMessage extension "CorrelationID", related to the W3C Trace Context standard, approximating HTTP Headers with X- v1.1 (RFC 2145)
        /// </summary>
        public string CorrelationId
        {
            get
            {
                return (string)this.GetValue("CorrelationId", string.Empty);
            }
            set
            {
                this["CorrelationId"] = value;
            }
        }

        /// <summary>
        /// Internal IMessage extension "SessionID"
        /// </summary>
        public string SessionId
        {
            get
            {
                return (string)this.GetValue("SessionId", string.Empty);
            }
            set
            {
                this["SessionId"] = value;
            }
        }

        public LogLevel LogLevel
        {
            get
            {
                // The constructor always sets LogLevel, so the stored value is present unless it
                // was overwritten with null through the indexer.
                Enum.TryParse<LogLevel>(this["LogLevel"].ToString(), out LogLevel logLevel);
                return logLevel;
            }
            set
            {
                this["LogLevel"] = value.ToString();
            }
        }

        #endregion Public Properties

        /// <summary>
        /// This is a shallow copy: reference values such as an Exception are shared between the
        /// original and the clone.
        /// </summary>
        public AuditMessage Clone()
        {
            AuditMessage clone = new AuditMessage();
            // The clone's constructor defaults, including a fresh Timestamp, are then overwritten
            // by the copied entries.
            clone.CreateFromDictionary(new Dictionary<string, object>(_backingDictionary));
            return clone;
        }

        private void CreateFromDictionary(Dictionary<string, object> MessageDictionary)
        {
            foreach (var entry in MessageDictionary)
                _backingDictionary[entry.Key] = entry.Value;
        }

        #region IMessage Implementation

        /// <summary>
        /// Provides direct access through an index into the Message Attributes collection allowing you to
        /// set and get all of the attributes.
        /// </summary>
        /// <param name="key">Index reference to identify name of the attribute being accessed from the table.</param>
        /// <returns>Attribute value associated with the index specified.</returns>
        public object this[string key]
        {
            get
            {
                // TryGetValue overwrites the initial empty string, so a missing key returns null,
                // not an empty string.
                object value = string.Empty;
                _backingDictionary.TryGetValue(key, out value);
                return value;
            }

            set
            {
                _backingDictionary[key] = value;
            }
        }

        /// <summary>
        /// Enumerate will loop through all items in the attribute table and return a list of all index / value pairs
        /// as a string.
        /// <returns></returns>
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _backingDictionary.GetEnumerator();
        }

        /// <summary>
        /// A strongly typed way to get values out of events
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public object GetValue(string key, object defaultValue)
        {
            if (_backingDictionary.TryGetValue(key, out object obj))
                return obj;

            return defaultValue;
        }

        #endregion

        #region IEnumerable implementation

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
    #endregion


}
