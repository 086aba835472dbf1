using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Meldanix.Logging
{
    /// <summary>
    /// Log message whose standard properties and free-form attributes all live in one concurrent
    /// dictionary, so enumeration yields both.
    /// </summary>
    public class MessageObject : IMessage
    {
        #region Private Fields

        /// <summary>
        /// Internal structure that holds all events specific to the Log Message.
        /// These can auto expand based on Indexing.
        /// Index and ReIndex are the only means to store and get anything from this table.
        /// It was decided to not expose this object to the outside for better security
        /// of this class.
        /// </summary>
        protected ConcurrentDictionary<string, object> _backingDictionary = new ConcurrentDictionary<string, object>();

        #endregion Private Fields

        #region Private Constructors

        /// <summary>
        /// Internal constructor for derived types.
        /// </summary>
        protected MessageObject()
        {

        }

        #endregion

        #region Public Constructors

        /// <summary>
        ///  This message does not have an event id.  Because of this,
        ///  it is not thread safe.  Use a MessageEvents with events to make
        ///  this message thread safe.
        /// </summary>
        /// <param name="level"></param>
        public MessageObject(LogLevel level, string profile, string message) {
            // Every typed getter below casts the stored value directly, so these attributes must
            // be set here or later reads of them would throw.
            Timestamp = DateTimeOffset.Now;
            this.LogLevel = level;
            this.Profile = profile;
            this.Message = message;
            // ManagedThreadId is an int and is widened to long, which is the type the ThreadId
            // getter casts back to.
            this.ThreadId = Thread.CurrentThread.ManagedThreadId;
            this.ProcessId = Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// The chained constructor gets an empty message and the real one is assigned right after
        /// it.
        /// </summary>
        public MessageObject(LogLevel level, string profile, string message, params object[] args) : this(level, profile, string.Empty)
        {
            this.Message = message;
            // If the args is not null or empty we assume we need to store 
            // the message format and arguments to show an expanded version of the 
            // message later.
            // The !string.IsNullOrEmpty(message) check protects against an empty string being passed.
            if (!string.IsNullOrEmpty(message) && args != null && args.Length > 0)
            {
                MessageArguments = args;
            }
        }

        #endregion

        #region Public Properties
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
                object value;
                // A missing key gives null rather than throwing.
                _backingDictionary.TryGetValue(key, out value);
                return value;
            }

            set
            {
                _backingDictionary[key] = value;
            }
        }

    // Timestamp - Only set when the message is created.
    public DateTimeOffset Timestamp
    {
        get
        {
            // The unboxing cast only works because the constructors store a DateTimeOffset under
            // this key.
            return (DateTimeOffset)this["Timestamp"];
        }
        private set
        {
            this["Timestamp"] = value;
        }
    }

    public string Profile
    {
        get
        {
            return (string)this["Profile"];
        }
        set
        {
            // Remove "-profile" (if present) once, for legacy compatability
            string profile = value;
            // Only one trailing "-profile" is removed, so "a-profile-profile" becomes "a-profile".
            if (profile?.EndsWith("-profile") == true)
            {
                // For example, "All500s-profile" is stored as "All500s".
                profile = profile.Substring(0, profile.Length - "-profile".Length);
            }

            if (string.IsNullOrEmpty(profile))
            {
                // A profile that is null, empty or exactly "-profile" is stored as "undefined".
                profile = "undefined";
            }

            this["Profile"] = profile;
        }
    }

    public long ProcessId
    {
        get
        {
            // The value must be a boxed long; an int stored through the indexer makes this cast
            // throw.
            return (long)this["ProcessId"];
        }
        set
        {
            this["ProcessId"] = value;
        }
    }

    public long ThreadId
    {
        get
        {
            return (long)this["ThreadId"];
        }
        set
        {
            this["ThreadId"] = value;
        }
    }

    public string SourceIP
    {
        get
        {
            return (string)this["SourceIP"];
        }
        set
        {
            this["SourceIP"] = value;
        }
    }

    public string ServerIP
    {
        get
        {
            return (string)this["ServerIP"];
        }
        set
        {
            this["ServerIP"] = value;
        }
    }

    public LogLevel LogLevel
    {
        get
        {
            // The level is stored as its name; a missing or unparsable value makes this return the
            // default, LogLevel.Trace, and a missing key throws NullReferenceException.
            Enum.TryParse<LogLevel>(this["LogLevel"].ToString(), out LogLevel logLevel);
            return logLevel;
        }
        set
        {
            this["LogLevel"] = value.ToString();
        }
    }

    public string Message
    {
        get
        {
            return (string)this["Message"];
        }
        set
        {
            this["Message"] = value;
        }
    }

    /// <summary>
    /// This is the only property kept outside the dictionary, so it never appears during
    /// enumeration.
    /// </summary>
    public object[] MessageArguments { get; }

    public Exception Exception
    {
        get
        {
            // GetValue is used so an unset exception returns null instead of failing the cast.
            return (Exception)GetValue("Exception", null);
        }
        set
        {
            this["Exception"] = value;
        }
    }
    /// <summary>
    /// Tenant Identifier
    /// </summary>
    public string TenantId
    {
        get
        {
            return (string)this["TenantId"];
        }
        set
        {
            this["TenantId"] = value;
        }
    }
    /// <summary>
    /// Internal IMessage extension "CorrelationId", related to the W3C Trace Context standard, approximating HTTP Headers with X- v1.1 (RFC 2145)
    /// </summary>
    public string CorrelationId
    {
        get
        {
            return (string)this["CorrelationId"];
        }
        set
        {
            this["CorrelationId"] = value;
        }
    }

    /// <summary>
    /// Internal IMessage extension "SessionId"
    /// </summary>
    public string SessionId
    {
        get
        {
            return (string)this["SessionId"];
        }
        set
        {
            this["SessionId"] = value;
        }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// An enumerator that accesses the Message Attributes collection allowing you to
    /// enumerate over this message.
    /// </summary>
    /// <returns></returns>
    public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
    {
        // This enumerates a moment-in-time view of the concurrent dictionary, so writes made
        // during enumeration do not throw.
        return _backingDictionary.GetEnumerator();
    }

    /// <summary>
    /// Gets the value stored for a key, or the default value if the key is not present.
    /// </summary>
    /// <returns></returns>
    public object GetValue(string key, object defaultValue)
    {
        if (_backingDictionary.TryGetValue(key, out object obj))
            return obj;

        return defaultValue;
    }

    public bool ContainsKey(string key)
    {
        return _backingDictionary.ContainsKey(key);
    }

    #endregion Public Methods

    #region IEnumerable methods

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion

    #region Public Static Methods


    /// <summary>
    /// Creates a Message object from a set of key-value pairs.
    /// 
    /// </summary>
    /// <param name="fields"></param>
    /// <returns></returns>
    public static MessageObject CreateFromPairs(IEnumerable<KeyValuePair<string, object>> fields, LogLevel level = LogLevel.Information, string profile = "undefined")
    {
        // The pairs are applied after the defaults, so fields with the same keys overwrite
        // timestamp, level and profile; a Profile field set this way skips the "-profile"
        // trimming.
        MessageObject message = new MessageObject(level, profile, string.Empty);
        message.AddPairsToMessage(fields);
        return message;
    }

    #endregion
 }
}
