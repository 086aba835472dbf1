/*
 * Defines the exceptions raised for bad or missing script handlers and assemblies, two
 * string-wrapping identifier structs with ordinal equality, and two plug types that connect
 * process-wide trace output and AppDomain unhandled exceptions to extensions bound from outside.
 * Each exception builds its message in a static helper before the base constructor runs, then
 * writes its extra values to SerializationInfo and reads them back by key. Trace text flows from
 * TraceLogWriter.Write to the current listener, and for TraceLogWriterExtensionPlug on to that
 * plug's bound extension. Unhandled exceptions flow from the AppDomain event into
 * UnityApiLogWriter, which logs through MeldanixLoggingWriter.ConvertToUnityMessageObject. They
 * then pass through UnhandledExceptionFactory's serialization round trip and reach
 * IUnhandledExceptionExtension.HandleException. Both plugs expect BindExtension before Enabled is
 * set to true, and their Dispose turns Enabled off before releasing the extension.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

using Meldanix.Logging;
using Meldanix.Unity.Logging.Messages;
using Meldanix.Unity.Scripts.Common;
using Meldanix.Unity.Scripts.Utilities;

using IMessage = Meldanix.Unity.Logging.Messages.IMessage;

namespace Meldanix.Unity.Scripts.Runtime
{
    #region Code

    /// <summary>
    /// This type and the exception types below store their extra fields under fixed keys in
    /// GetObjectData and read them back in the serialization constructor. Renaming a key breaks
    /// deserialization of instances serialized with the old key.
    /// </summary>
    [Serializable]
    internal class InvalidHandlerException : InvalidConfigurationException
    {
        #region Construction

        /// <summary>
        /// CreateMessage is static because it runs before the base constructor, so it cannot read
        /// instance fields; the name is stored only after the base call.
        /// </summary>
        public InvalidHandlerException(string name)
            : base(CreateMessage(name))
        {
            _name = name;
        }

        /// <summary>
        /// Behaves like the single-argument form and also passes the cause on as InnerException.
        /// </summary>
        public InvalidHandlerException(string name, Exception innerException)
            : base(CreateMessage(name), innerException)
        {
            _name = name;
        }

        /// <summary>
        /// The base constructor restores the message and inner exception, and then the name is read
        /// under the key GetObjectData wrote. GetString throws if that key is absent from the data.
        /// </summary>
        protected InvalidHandlerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _name = info.GetString(NameSerializationKey);
        }

        #endregion

        #region Public Methods

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(NameSerializationKey, Name);

            // The base call stores the standard exception fields next to the name, and the base
            // deserialization constructor needs them.
            base.GetObjectData(info, context);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: a null name gives "'&lt;unknown&gt;' is not a valid Unity Script handler.", and
        /// "Foo" gives "'Foo' is not a valid Unity Script handler.".
        /// </summary>
        private static string CreateMessage(string name)
        {
            // A null or empty name is shown as "<unknown>", but the Name property keeps the
            // original value.
            string quotedName = !String.IsNullOrEmpty(name) ? name : "<unknown>";
            const string format = "'{0}' is not a valid Unity Script handler.";
            return String.Format(CultureInfo.CurrentCulture, format, quotedName);
        }

        #endregion

        #region Data

        /// <summary>
        /// Assigned once by each constructor; null is accepted and is serialized as null.
        /// </summary>
        private readonly string _name;
        private const string NameSerializationKey = "Name";

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
        }

        #endregion
    }

    /// <summary>
    /// The assembly name is serialized as an object value, so it is stored together with the
    /// exception data.
    /// </summary>
    [Serializable]
    internal class InvalidScriptAssemblyException : InvalidDataException
    {
        #region Construction

        /// <summary>
        /// The message embeds name.FullName, the complete display name of the assembly.
        /// </summary>
        internal InvalidScriptAssemblyException(System.Reflection.AssemblyName name)
            : base(CreateMessage(name))
        {
            _assemblyName = name;
        }

        internal InvalidScriptAssemblyException(System.Reflection.AssemblyName name, Exception innerException)
            : base(CreateMessage(name), innerException)
        {
            _assemblyName = name;
        }

        protected InvalidScriptAssemblyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // GetValue returns object, so a cast is needed; when a null name was stored, the value
            // comes back null and the cast yields null.
            _assemblyName = (System.Reflection.AssemblyName) info.GetValue(AssemblyNameSerializationKey, typeof(System.Reflection.AssemblyName));
        }

        #endregion

        #region Public Methods

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(AssemblyNameSerializationKey, AssemblyName);

            base.GetObjectData(info, context);
        }

        #endregion

        #region Private Methods

        private static string CreateMessage(System.Reflection.AssemblyName name)
        {
            // Only a null AssemblyName falls back to "<unknown>"; any non-null instance is shown
            // through its FullName.
            string quotedName = name != null ? name.FullName : "<unknown>";
            const string format = "Unity Script assembly '{0}' or one of its dependencies is in an incorrect format and was not loaded.";
            return string.Format(CultureInfo.CurrentCulture, format, quotedName);
        }

        #endregion

        #region Data

        private readonly System.Reflection.AssemblyName _assemblyName;
        private const string AssemblyNameSerializationKey = "AssemblyName";

        #endregion

        #region Properties

        public System.Reflection.AssemblyName AssemblyName
        {
            get { return _assemblyName; }
        }

        #endregion
    }

    /// <summary>
    /// Reports a handler that lacks the interface for an event. Both names are kept as properties
    /// and serialized under separate keys.
    /// </summary>
    [Serializable]
    internal class MissingEventInterfaceException : InvalidConfigurationException
    {
        #region Construction

        /// <summary>
        /// No validation: either name may be null or empty, and only the message substitutes
        /// "&lt;unknown&gt;".
        /// </summary>
        internal MissingEventInterfaceException(string handlerName, string eventName)
            : base(CreateMessage(handlerName, eventName))
        {
            _handlerName = handlerName;
            _eventName = eventName;
        }

        internal MissingEventInterfaceException(string handlerName, string eventName, Exception innerException)
            : base(CreateMessage(handlerName, eventName), innerException)
        {
            _handlerName = handlerName;
            _eventName = eventName;
        }

        protected MissingEventInterfaceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Both keys must be present, since GetString throws for a missing key.
            _handlerName = info.GetString(HandlerNameSerializationKey);
            _eventName = info.GetString(EventNameSerializationKey);
        }

        #endregion

        #region Public Methods

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(HandlerNameSerializationKey, HandlerName);
            info.AddValue(EventNameSerializationKey, EventName);

            base.GetObjectData(info, context);
        }

        #endregion

        #region Private Methods

        private static string CreateMessage(string handlerName, string eventName)
        {
            // Each name falls back on its own. For example, handler "H" with an empty event gives
            // "Unity Script handler 'H' does not implement the '<unknown>' interface.".
            string quotedHandlerName = !String.IsNullOrEmpty(handlerName) ? handlerName : "<unknown>";
            string quotedEventName = !String.IsNullOrEmpty(eventName) ? eventName : "<unknown>";
            const string format = "Unity Script handler '{0}' does not implement the '{1}' interface.";
            return String.Format(CultureInfo.CurrentCulture, format, quotedHandlerName, quotedEventName);
        }

        #endregion

        #region Data

        private readonly string _handlerName;
        private readonly string _eventName;
        private const string HandlerNameSerializationKey = "HandlerName";
        private const string EventNameSerializationKey = "EventName";

        #endregion

        #region Properties

        public string HandlerName
        {
            get { return _handlerName; }
        }

        public string EventName
        {
            get { return _eventName; }
        }

        #endregion
    }

    /// <summary>
    /// Equality is ordinal on the id. Two default values with a null id compare equal.
    /// </summary>
    [Serializable]
    internal struct RuntimeContextID : IEquatable<RuntimeContextID>
    {
        #region Construction

        /// <summary>
        /// No validation: null, empty and whitespace ids are all accepted, and
        /// default(RuntimeContextID) holds a null id.
        /// </summary>
        public RuntimeContextID(string id)
        {
            _id = id;
        }

        #endregion

        #region Public Methods

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Any object that is not a boxed RuntimeContextID returns false; a boxed one is
            // unboxed and compared by id through the operator.
            return obj is RuntimeContextID && Equals((RuntimeContextID) obj);
        }

        public override int GetHashCode()
        {
            if (ID == null)
            {
                // A null id falls back to the default struct hash, while the equality operator
                // treats all null ids as equal.
                return base.GetHashCode();
            }
            // string.GetHashCode is ordinal, so ids that are equal under the ordinal == also hash
            // alike.
            return ID.GetHashCode();
        }

        /// <summary>
        /// ToString never returns null. A null id and an empty id print the same text, yet ==
        /// treats them as different because String.Equals(null, "") is false.
        /// </summary>
        public override string ToString()
        {
            if (ID == null)
            {
                return String.Empty;
            }
            return ID;
        }

        #endregion

        #region IEquatable<RuntimeContextID> Members

        /// <summary>
        /// Delegates to ==, so Equals and both operators give the same answer.
        /// </summary>
        public bool Equals(RuntimeContextID other)
        {
            return this == other;
        }

        #endregion

        #region Operators

        /// <summary>
        /// String.Equals with Ordinal handles null on either side: two null ids are equal, and null
        /// never equals a non-null id. "A" and "a" differ because no case folding is done.
        /// </summary>
        public static bool operator ==(RuntimeContextID value, RuntimeContextID other)
        {
            return String.Equals(value.ID, other.ID, StringComparison.Ordinal);
        }

        public static bool operator !=(RuntimeContextID value, RuntimeContextID other)
        {
            return !(value == other);
        }

        #endregion

        #region Data

        private readonly string _id;

        #endregion

        #region Properties

        /// <summary>
        /// Private, so outside code can read the id only through ToString.
        /// </summary>
        private string ID
        {
            get { return _id; }
        }

        #endregion
    }

    /// <summary>
    /// Groups the configuration items and connection strings for one scope; both are get-only and
    /// set once by the constructor, which does not check for null.
    /// </summary>
    internal struct ScopedConfigurationObjects
    {
        #region Construction

        /// <summary>
        /// Chaining to this() zeroes every backing field before the auto-properties are assigned.
        /// </summary>
        public ScopedConfigurationObjects(ConfigurationItemCollection configurationItems, ConnectionStringCollection connectionStrings)
            : this()
        {
            ConfigurationItems = configurationItems;
            ConnectionStrings = connectionStrings;
        }

        #endregion

        #region Properties

        public ConfigurationItemCollection ConfigurationItems { get; }

        public ConnectionStringCollection ConnectionStrings { get; }

        #endregion
    }

    /// <summary>
    /// Sessions are cleaned up per runtime context. Implementations are expected to live across
    /// domain calls as marshal-by-ref objects.
    /// </summary>
    internal abstract class SessionConfigurationAccess : ImmortalMarshalByRefObject
    {
        #region Construction

        /// <summary>
        /// Protected, so instances come only from derived types.
        /// </summary>
        protected SessionConfigurationAccess()
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Receives the runtime context whose session state the implementation releases.
        /// </summary>
        public abstract void CleanupSession(RuntimeContextID id);

        #endregion
    }

    /// <summary>
    /// Equality uses string ==, which is ordinal. The implicit conversion to string can yield null
    /// for a default value.
    /// </summary>
    [Serializable]
    internal struct SessionID : IEquatable<SessionID>
    {
        #region Construction

        /// <summary>
        /// Like RuntimeContextID, accepts any string including null, and default(SessionID) holds
        /// null.
        /// </summary>
        public SessionID(string value)
        {
            _value = value;
        }

        #endregion

        #region Public Methods

        public override bool Equals(object other)
        {
            // A null argument fails the is test, so no separate null check is needed.
            return other is SessionID && Equals((SessionID) other);
        }

        public override int GetHashCode()
        {
            if (Value == null)
            {
                return base.GetHashCode();
            }
            // Equal non-null values share a hash because string hashing matches the ordinal ==
            // used below.
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            if (Value == null)
            {
                return String.Empty;
            }
            return Value;
        }

        #endregion

        #region Casting

        /// <summary>
        /// Creating a SessionID from text requires a cast, for example (SessionID)"abc".
        /// </summary>
        public static explicit operator SessionID(string value)
        {
            return new SessionID(value);
        }

        /// <summary>
        /// Returns the stored value as is, so for a default SessionID this differs from ToString,
        /// which gives an empty string.
        /// </summary>
        public static implicit operator string(SessionID id)
        {
            return id.Value;
        }

        #endregion

        #region IEquatable<SessionID> Members

        public bool Equals(SessionID other)
        {
            return this == other;
        }

        #endregion

        #region Operators

        public static bool operator ==(SessionID value, SessionID other)
        {
            // The string == operator is null-aware: two null values compare equal, and null never
            // equals a non-null value.
            return value.Value == other.Value;
        }

        public static bool operator !=(SessionID value, SessionID other)
        {
            return !(value == other);
        }

        #endregion

        #region Data

        private readonly string _value;

        #endregion

        #region Properties

        /// <summary>
        /// Private, so the value leaves the struct only through the string conversion or ToString.
        /// </summary>
        private string Value
        {
            get { return _value; }
        }

        #endregion
    }

    /// <summary>
    /// Turns trace forwarding on or off through EnableTraceListener. During disposal forwarding is
    /// disabled before the extension is released, so no write reaches a cleared extension.
    /// </summary>
    internal abstract class TraceExtensionPlug : ImmortalMarshalByRefObject
    {
        #region Public Methods

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A repeated Dispose skips the teardown, so EnableTraceListener is not called
                // again.
                if (IsDisposed)
                {
                    return;
                }
                // Goes through the setter, so EnableTraceListener(false) runs only if forwarding
                // was on.
                Enabled = false;
                ReleaseExtension();
                // Set last. If disabling throws, the instance is not marked disposed and a later
                // Dispose tries the teardown again.
                IsDisposed = true;
            }
            finally
            {
                // The base dispose runs even when this instance was already disposed or the
                // release step threw.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Replaces any extension already bound. Passing null has the same effect as
        /// ReleaseExtension.
        /// </summary>
        public void BindExtension(ITraceLogExtension extension)
        {
            Extension = extension;
        }

        public void ReleaseExtension()
        {
            Extension = null;
        }

        /// <summary>
        /// The Enabled setter calls this with the new value before it updates _enabled, so if this
        /// throws, Enabled keeps its old value.
        /// </summary>
        protected abstract void EnableTraceListener(bool enabled);

        #endregion

        #region Data

        private bool _enabled;

        #endregion

        #region Properties

        /// <summary>
        /// Changed only through BindExtension and ReleaseExtension; a forwarding listener reads it
        /// anew on each write.
        /// </summary>
        public ITraceLogExtension Extension
        {
            get;
            private set;
        }

        public bool Enabled
        {
            get { return _enabled; }
            // The listener is toggled only when the value actually changes, which keeps bind and
            // release calls paired.
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                EnableTraceListener(value);
                _enabled = value;
            }
        }

        private bool IsDisposed
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// The receiver of forwarded trace text; TraceLogWriterExtensionPlug's listener calls Write
        /// once per message.
        /// </summary>
        public interface ITraceLogExtension
        {
            void Write(string message);
        }
    }

    /// <summary>
    /// A process-wide sink. Setting the listener to null falls back to a no-op listener, so Write
    /// never dereferences null.
    /// </summary>
    internal static class TraceLogWriter
    {
        #region Public Methods

        /// <summary>
        /// Sends the text unchanged to whichever listener is current at the moment of the call.
        /// </summary>
        public static void Write(string message)
        {
            Listener.Write(message);
        }

        /// <summary>
        /// Formats with the current culture before forwarding, so Write("{0} of {1}", 3, 5) writes
        /// "3 of 5". A placeholder with no matching argument makes string.Format throw, and nothing
        /// is written.
        /// </summary>
        public static void Write(string format, params object[] arguments)
        {
            string message = string.Format(CultureInfo.CurrentCulture, format, arguments);
            Listener.Write(message);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Only one listener is held at a time. Binding a listener replaces the current one.
        /// </summary>
        internal static void BindListener(ITraceLogListener listener)
        {
            Listener = listener;
        }

        /// <summary>
        /// Installs a new silent listener rather than restoring whatever listener was bound
        /// earlier.
        /// </summary>
        internal static void ReleaseListener()
        {
            Listener = null;
        }

        #endregion

        #region Data

        /// <summary>
        /// Starts silent, so writes made before any listener is bound are discarded.
        /// </summary>
        private static ITraceLogListener _listener = new SilentTraceLogListener();

        #endregion

        internal interface ITraceLogListener
        {
            void Write(string message);
        }

        #region ITraceLogListener Members

        /// <summary>
        /// Holds no state, so a fresh instance created on each null assignment behaves the same as
        /// the first one.
        /// </summary>
        private class SilentTraceLogListener : ITraceLogListener
        {
            #region ITraceLogListener Members

            public void Write(string message)
            {}

            #endregion
        }

        #endregion

        #region Properties

        internal static ITraceLogListener Listener
        {
            get { return _listener; }
            // The setter is private, so BindListener and ReleaseListener are the only ways in, and
            // both pass through this null fallback.
            private set { _listener = value ?? new SilentTraceLogListener(); }
        }

        #endregion
    }

    /// <summary>
    /// Enabling binds this plug's listener globally. Disabling releases whatever listener is bound
    /// at that moment, even one bound by another plug.
    /// </summary>
    internal class TraceLogWriterExtensionPlug : TraceExtensionPlug
    {
        #region Construction

        /// <summary>
        /// One listener per plug, created here, so every enable binds the same instance.
        /// </summary>
        public TraceLogWriterExtensionPlug()
        {
            _listener = new TraceLogWriterTraceListener(this);
        }

        #endregion

        #region Public Methods

        protected override void EnableTraceListener(bool enabled)
        {
            if (enabled)
            {
                // Replaces whatever listener TraceLogWriter holds at this moment.
                TraceLogWriter.BindListener(Listener);
            }
            else
            {
                TraceLogWriter.ReleaseListener();
            }
        }

        #endregion

        #region ITraceLogListener Members

        /// <summary>
        /// Adapts the process-wide listener interface to this plug's currently bound extension.
        /// </summary>
        private class TraceLogWriterTraceListener : TraceLogWriter.ITraceLogListener
        {
            public TraceLogWriterTraceListener(TraceLogWriterExtensionPlug plug)
            {
                // Holds the plug rather than the extension, so a later BindExtension takes effect
                // without binding the listener again.
                _plug = plug;
            }

            public void Write(string message)
            {
                // The extension is read on every write. If none is bound, the write throws.
                Extension.Write(message);
            }

            private TraceLogWriterExtensionPlug Plug
            {
                get { return _plug; }
            }

            private ITraceLogExtension Extension
            {
                get { return Plug.Extension; }
            }

            private readonly TraceLogWriterExtensionPlug _plug;
        }

        #endregion

        #region Data

        /// <summary>
        /// Readonly and never null after construction, because the constructor always creates it.
        /// </summary>
        private readonly TraceLogWriterTraceListener _listener;

        #endregion

        #region Properties

        private TraceLogWriterTraceListener Listener
        {
            get { return _listener; }
        }

        #endregion
    }

    /// <summary>
    /// Declares only the serialization constructor, so instances arise from deserialization, as in
    /// UnhandledExceptionFactory's binder round trip.
    /// </summary>
    [Serializable]
    internal class UnhandledEventException : EventException
    {
        #region Construction

        protected UnhandledEventException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }

    /// <summary>
    /// Logs unhandled exceptions raised in the domain where this plug was created, then passes a
    /// copy converted to UnhandledEventException to the bound extension.
    /// </summary>
    internal class UnhandledExceptionExtensionPlug : ImmortalMarshalByRefObject
    {
        #region Public Methods

        /// <summary>
        /// Turning Enabled off first unsubscribes from the AppDomain event, and only then is the
        /// extension cleared. A repeated call skips both steps.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                Enabled = false;
                ReleaseExtension();
                IsDisposed = true;
            }
            finally
            {
                // Runs even on a repeated Dispose or when unsubscribing throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Bind before setting Enabled to true, because the handler reads Extension on every event.
        /// </summary>
        public void BindExtension(IUnhandledExceptionExtension extension)
        {
            Extension = extension;
        }

        public void ReleaseExtension()
        {
            Extension = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called only from the Enabled setter, whose change check keeps each += paired with a
        /// single -=.
        /// </summary>
        private void EnableUnhandledExceptionEventHandler(bool enabled)
        {
            if (enabled)
            {
                // Subscribes on the domain captured at construction, not on whatever domain is
                // current at this call.
                AppDomain.UnhandledException += AppDomain_UnhandledException;
            }
            else
            {
                AppDomain.UnhandledException -= AppDomain_UnhandledException;
            }
        }

        private void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            // An exception object that is not an Exception is wrapped, so that the log and the
            // conversion always receive an Exception.
            var originalException = args.ExceptionObject as Exception ?? CreateNonStandardExceptionObjectException(args.ExceptionObject);
            UnityApiLogWriter.Write("An unhandled exception was caught in AppDomain '{0}'.", AppDomain.FriendlyName);
            // Logged as one message per stack frame, and only the first of them carries the
            // exception text.
            UnityApiLogWriter.Write(originalException);

            // IsTerminating is true when the runtime ends the process after this event, so an
            // extra line records that.
            if (args.IsTerminating)
            {
                UnityApiLogWriter.Write("The .NET runtime is terminating due to an unhandled exception.");
            }

            // Converted through a serialization round trip, so the extension receives a copy
            // rather than the exception that was raised.
            UnhandledEventException exception = UnhandledExceptionFactory.CreateEventException(originalException);
            // If Enabled is true while no extension is bound, this line throws inside the
            // unhandled-exception event.
            Extension.HandleException(exception);
        }

        /// <summary>
        /// Example: a thrown string object yields "A unhandled exception object of type
        /// 'System.String' was caught.".
        /// </summary>
        private static Exception CreateNonStandardExceptionObjectException(object exceptionObject)
        {
            string exceptionType = exceptionObject.GetType().FullName;
            string messageText = string.Format(CultureInfo.CurrentCulture, "A unhandled exception object of type '{0}' was caught.", exceptionType);
            try
            {
                // The wrapper is thrown and caught so that it carries a stack trace, which the log
                // writer turns into one message per frame.
                throw new ExceptionObjectException(messageText);
            }
            catch (ExceptionObjectException exception)
            {
                return exception;
            }
        }

        #endregion

        #region Exception Object Exception

        /// <summary>
        /// Serializable and derived from Exception, so UnhandledExceptionFactory can serialize it,
        /// and its binder maps it to UnhandledEventException.
        /// </summary>
        [Serializable]
        private class ExceptionObjectException : Exception
        {
            public ExceptionObjectException(string message)
                : base(message)
            {}

            protected ExceptionObjectException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {}
        }

        #endregion

        #region Sub-Types

        /// <summary>
        /// HandleException receives the converted UnhandledEventException copy rather than the
        /// exception object that reached the event.
        /// </summary>
        public interface IUnhandledExceptionExtension
        {
            void HandleException(Exception exception);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Captured once at construction, so subscribe and unsubscribe always target the same
        /// domain.
        /// </summary>
        private readonly AppDomain _appDomain = AppDomain.CurrentDomain;

        #endregion

        #region Data

        private bool _enabled;

        #endregion

        #region Properties

        public IUnhandledExceptionExtension Extension
        {
            get;
            private set;
        }

        /// <summary>
        /// Acts only on a real change, so setting true twice does not subscribe the handler twice.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                EnableUnhandledExceptionEventHandler(value);
                _enabled = value;
            }
        }

        /// <summary>
        /// Inside this class the property name hides the System.AppDomain type, which is why the
        /// type is written fully qualified here.
        /// </summary>
        private System.AppDomain AppDomain
        {
            get { return _appDomain; }
        }

        private bool IsDisposed
        {
            get;
            set;
        }

        #endregion
    }

    /// <summary>
    /// Produces an UnhandledEventException from any serializable exception by serializing it with
    /// BinaryFormatter and deserializing it through a binder that remaps every type in the graph.
    /// </summary>
    internal static class UnhandledExceptionFactory
    {
        #region UnknownClass

        /// <summary>
        /// Deserialization target for any type that is neither an Exception nor a dictionary; it
        /// declares no fields.
        /// </summary>
        [Serializable]
        private class UnknownClass
        {
            #region Construction

            public UnknownClass()
            {}

            #endregion
        }

        #endregion

        #region EventExceptionSerializationBinder

        /// <summary>
        /// Rebinds the types in the serialized graph: any Exception type becomes
        /// UnhandledEventException, dictionary types become the framework's empty read-only
        /// dictionary, and everything else becomes UnknownClass. This lets the copy be deserialized
        /// without the original types being present.
        /// </summary>
        private class EventExceptionSerializationBinder : System.Runtime.Serialization.SerializationBinder
        {
            #region Public Methods

            /// <summary>
            /// Receives the assembly and type names recorded in the stream. Only assemblies already
            /// loaded are searched, and none is loaded here.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // If no loaded assembly has exactly this full name, the assembly is null and the
                // type falls back to UnknownClass.
                var assembly = AppDomain.CurrentDomain.GetAssemblies()
                    .FirstOrDefault(candidate => string.Equals(candidate.FullName, assemblyName, StringComparison.Ordinal));
                // With throwOnError false, GetType returns null for an unknown type name instead
                // of throwing.
                var type = assembly?.GetType(typeName, false);
                // Every Exception subtype, including ExceptionObjectException, maps to the same
                // target, so inner exceptions in the graph are converted as well.
                if (type != null && typeof(Exception).IsAssignableFrom(type))
                {
                    return typeof(UnhandledEventException);
                }
                // This catches the Exception.Data dictionary that is serialized along with each
                // exception.
                if (type != null && typeof(System.Collections.IDictionary).IsAssignableFrom(type))
                {
                    // Found by name in the assembly that defines Exception; GetType returns null
                    // if no such type exists there.
                    return typeof(Exception).Assembly.GetType("System.Collections.EmptyReadOnlyDictionaryInternal");
                }
                return typeof(UnknownClass);
            }

            #endregion
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Serializes the exception and deserializes it again through the binder, producing an
        /// UnhandledEventException. An exception that is already that type is returned as it is.
        /// </summary>
        public static UnhandledEventException CreateEventException(Exception exception)
        {
            // Returns the same instance, so an exception that was already converted is not
            // serialized again.
            if (exception is UnhandledEventException eventException)
            {
                return eventException;
            }

            // Only BindToType is overridden, so Serialize records the real type names, and
            // Deserialize then remaps them.
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = new EventExceptionSerializationBinder() };
            // 512 is only the starting capacity; the stream grows as the serialized graph needs.
            using (var stream = new System.IO.MemoryStream(512))
            {
                // Throws if any object in the graph has a type that is not serializable.
                formatter.Serialize(stream, exception);
                // Rewinds so that Deserialize reads from the start of the data just written.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                // The root of the graph is an Exception, so the binder turns it into
                // UnhandledEventException and the cast succeeds.
                return (UnhandledEventException) formatter.Deserialize(stream);
            }
        }

        #endregion
    }

    /// <summary>
    /// Builds UnityMessage objects with the "Show Always" severity and hands each one directly to
    /// the shared logger.
    /// </summary>
    internal class UnityApiLogWriter
    {
        #region Public Methods

        /// <summary>
        /// Produces one message with no class, method or line data.
        /// </summary>
        public static void Write(string messageText)
        {
            Write(CreateUnityMessage(messageText));
        }

        public static void Write(string format, params object[] args)
        {
            // Example: Write("Domain '{0}'", "X") logs "Domain 'X'", formatted with the current
            // culture.
            Write(CreateUnityMessage(String.Format(CultureInfo.CurrentCulture, format, args)));
        }

        public static void Write(Exception exception)
        {
            Write(CreateUnityMessages(exception));
        }

        #endregion

        #region Private Methods

        private static UnityMessage CreateUnityMessage(string messageText)
        {
            return new UnityMessage
            {
                Severity = ShowAlwaysSeverity,
                MessageText = messageText
            };
        }

        private static UnityMessage CreateUnityMessage(string messageText, System.Diagnostics.StackFrame stackFrame)
        {
            var message = new UnityMessage
            {
                Severity = ShowAlwaysSeverity,
                MessageText = messageText
            };
            // GetMethod can return null for some frames, and the null-conditional reads below
            // allow for that.
            System.Reflection.MethodBase method = stackFrame.GetMethod();
            // Frames with no method, or a method with no declaring type, leave these fields unset.
            message.Class = method?.DeclaringType?.FullName;
            message.Method = method?.Name;
            // GetFileLineNumber returns 0 when no line information is available, for example
            // without symbol files.
            message.SourceLine = stackFrame.GetFileLineNumber();
            return message;
        }

        /// <summary>
        /// Produces one message per stack frame, and only the first carries the exception text. An
        /// exception with no frames produces no messages at all, so its text is not logged.
        /// </summary>
        private static UnityMessage[] CreateUnityMessages(Exception exception)
        {
            // Skips no frames, and true requests file and line data for each frame.
            var trace = new System.Diagnostics.StackTrace(exception, 0, true);
            // Sized to the frame count, so a trace of three frames gives three messages.
            var messages = new UnityMessage[trace.FrameCount];
            for (var index = 0; index < trace.FrameCount; index++)
            {
                // Example: with three frames, message 0 holds exception.Message, and messages 1
                // and 2 hold empty text with only their location fields set.
                var messageText = (index == 0) ? exception.Message : string.Empty;
                System.Diagnostics.StackFrame frame = trace.GetFrame(index);
                messages[index] = CreateUnityMessage(messageText, frame);
            }
            return messages;
        }

        private static void Write(IMessage message)
        {
            // Sends messages straight to the shared logger, bypassing any writer's level check.
            // Show Always maps to Critical.
            Meldanix.Logging.Logger.ILogger.LogMessage(MeldanixLoggingWriter.ConvertToUnityMessageObject(message));
        }

        /// <summary>
        /// Writes in array order, so the message carrying the exception text is logged first.
        /// </summary>
        private static void Write(IEnumerable<IMessage> messages)
        {
            foreach (IMessage message in messages)
            {
                Write(message);
            }
        }

        #endregion

        #region Constants

        /// <summary>
        /// This value must match the special case in MeldanixLoggingWriter.Map, or conversion
        /// throws.
        /// </summary>
        private const string ShowAlwaysSeverity = "Show Always";

        #endregion
    }

    [Serializable]
    internal class UnknownHandlerException : InvalidConfigurationException
    {
        #region Construction

        /// <summary>
        /// Example: a null assembly with name "H" gives "Failed to find Unity Script handler 'H' in
        /// assembly '&lt;unknown&gt;'.".
        /// </summary>
        public UnknownHandlerException(System.Reflection.AssemblyName assemblyName, string name)
            : base(CreateMessage(assemblyName, name))
        {
            _assemblyName = assemblyName;
            _name = name;
        }

        public UnknownHandlerException(System.Reflection.AssemblyName assemblyName, string name, Exception innerException)
            : base(CreateMessage(assemblyName, name), innerException)
        {
            _assemblyName = assemblyName;
            _name = name;
        }

        protected UnknownHandlerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the assembly name back as an object; a null value that was stored comes back
            // null.
            _assemblyName = (System.Reflection.AssemblyName) info.GetValue(AssemblyNameSerializationKey, typeof(System.Reflection.AssemblyName));
            _name = info.GetString(NameSerializationKey);
        }

        #endregion

        #region Public Methods

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(AssemblyNameSerializationKey, AssemblyName);
            info.AddValue(NameSerializationKey, Name);

            base.GetObjectData(info, context);
        }

        #endregion

        #region Private Methods

        private static string CreateMessage(System.Reflection.AssemblyName assemblyName, string name)
        {
            string quotedAssemblyName = assemblyName != null ? assemblyName.FullName : "<unknown>";
            string quotedName = !String.IsNullOrEmpty(name) ? name : "<unknown>";
            const string format = "Failed to find Unity Script handler '{0}' in assembly '{1}'.";
            // The handler name comes first in the message, even though the constructor takes the
            // assembly first.
            return String.Format(CultureInfo.CurrentCulture, format, quotedName, quotedAssemblyName);
        }

        #endregion

        #region Data

        private readonly System.Reflection.AssemblyName _assemblyName;
        private readonly string _name;
        /// <summary>
        /// Each exception writes into its own SerializationInfo, so reusing key strings across
        /// these types causes no clash.
        /// </summary>
        private const string AssemblyNameSerializationKey = "AssemblyName";
        private const string NameSerializationKey = "Name";

        #endregion

        #region Properties

        public System.Reflection.AssemblyName AssemblyName
        {
            get { return _assemblyName; }
        }

        public string Name
        {
            get { return _name; }
        }

        #endregion
    }

    /// <summary>
    /// Built like InvalidScriptAssemblyException, but derives from InvalidConfigurationException
    /// and reports an assembly that could not be found.
    /// </summary>
    [Serializable]
    internal class UnknownScriptAssemblyException : InvalidConfigurationException
    {
        #region Construction

        public UnknownScriptAssemblyException(System.Reflection.AssemblyName name)
            : base(CreateMessage(name))
        {
            _assemblyName = name;
        }

        public UnknownScriptAssemblyException(System.Reflection.AssemblyName name, Exception innerException)
            : base(CreateMessage(name), innerException)
        {
            _assemblyName = name;
        }

        protected UnknownScriptAssemblyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _assemblyName = (System.Reflection.AssemblyName) info.GetValue(AssemblyNameSerializationKey, typeof(System.Reflection.AssemblyName));
        }

        #endregion

        #region Public Methods

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(AssemblyNameSerializationKey, AssemblyName);

            base.GetObjectData(info, context);
        }

        #endregion

        #region Private Methods

        private static string CreateMessage(System.Reflection.AssemblyName name)
        {
            string quotedName = name != null ? name.FullName : "<unknown>";
            const string format = "Unity script assembly '{0}' could not be found.";
            return String.Format(CultureInfo.CurrentCulture, format, quotedName);
        }

        #endregion

        #region Data

        private readonly System.Reflection.AssemblyName _assemblyName;
        private const string AssemblyNameSerializationKey = "AssemblyName";

        #endregion

        #region Properties

        public System.Reflection.AssemblyName AssemblyName
        {
            get { return _assemblyName; }
        }

        #endregion
    }

    /// <summary>
    /// Reports an assembly with an unresolved dependency. Only the assembly's own name is stored
    /// and serialized, not the name of the missing dependency.
    /// </summary>
    [Serializable]
    internal class UnknownScriptReferenceAssemblyException : InvalidConfigurationException
    {
        #region Construction

        public UnknownScriptReferenceAssemblyException(System.Reflection.AssemblyName name)
            : base(CreateMessage(name))
        {
            _assemblyName = name;
        }

        public UnknownScriptReferenceAssemblyException(System.Reflection.AssemblyName name, Exception innerException)
            : base(CreateMessage(name), innerException)
        {
            _assemblyName = name;
        }

        protected UnknownScriptReferenceAssemblyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _assemblyName = (System.Reflection.AssemblyName) info.GetValue(AssemblyNameSerializationKey, typeof(System.Reflection.AssemblyName));
        }

        #endregion

        #region Public Methods

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(AssemblyNameSerializationKey, AssemblyName);

            base.GetObjectData(info, context);
        }

        #endregion

        #region Private Methods

        private static string CreateMessage(System.Reflection.AssemblyName name)
        {
            string quotedName = name != null ? name.FullName : "<unknown>";
            const string format = "Unity Script assembly '{0}' could not find one of its dependencies and was not loaded.";
            return String.Format(CultureInfo.CurrentCulture, format, quotedName);
        }

        #endregion

        #region Data

        private readonly System.Reflection.AssemblyName _assemblyName;
        private const string AssemblyNameSerializationKey = "AssemblyName";

        #endregion

        #region Properties

        public System.Reflection.AssemblyName AssemblyName
        {
            get { return _assemblyName; }
        }

        #endregion
    }

    #endregion
}
