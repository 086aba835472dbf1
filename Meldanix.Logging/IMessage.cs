using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
    /// The message object provides a fast internal lookup index for special attributes that are common among all messages like:  
    /// UserName, LogLevel, Timestamp, and others.  Even though these common attributes 'exist' in the message object as special attributes there is no performance impact because they are handled by indexes.
    /// Attributes:
    /// MessageSortIndex - An internal index field for storing ThreadSafe Events in the correct order.  The user is not required to set this field.  It will automatically be set.
    /// UserName - Login name of the user sending the message.  This will automatically be read from the current logged in user in the thread of the message.
    /// LogLevel - The severity of the message ranging from Undefined, Debug, Info, and errors.  See LogLevel for details.
    /// Message - The actual free form message that describes the  Log event.
    /// Exception - System Exceptions should always be added to this field if one occurs in the code.  It will map automatically to common fields that accept exceptions.
    /// Timestamp - This field is automatically set to DateTime.Now when a message object is created.  This is always set to local time.  Do not explicitly set this message.
    /// 
    /// MessageArguments - Only used with the FormatMessage function to format messages from a template.  For more information see FormatMessage.
    /// ApplicationName - The name of the application being logged for.  This will automatically set.
    /// </summary>
    public interface IMessage : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Returns the DateTimeOffset that the log message was created.
        /// </summary>
        DateTimeOffset Timestamp { get; }

        /// <summary>
        /// Used to group related messages together.  Filters can be applied per profile.
        /// E.g., if the profile is set to "All500s", then messages could be created with the profile "All500s-profile".
        /// Any subsequent router not configured with the profile "All500s" will then not receive message.
        /// </summary>
        string Profile { get; set; }

        /// <summary>
        /// Singular message to log if args is null.  Otherwise, a format string the args can be substituted into.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello {0}", "World!") will result in
        /// Message being set to "Hello World!".  If args is null, the message can be used as a normal string.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello World!") will result in Message
        /// being set to "Hello World!".
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Null when there are no format arguments.
        /// </summary>
        object[] MessageArguments { get; }

        /// <summary>
        /// An exception if it was associated with the log message
        /// </summary>
        Exception Exception { get; set; }

        /// <summary>
        /// The server the thread is running on sending the message.
        /// </summary>
        string ServerIP { get; set; }

        /// <summary>
        /// The IP address where the message being is coming from.
        /// </summary>
        string SourceIP { get; set; }
        
        /// <summary>
        /// Tenant Identifier
        /// </summary>
        string TenantId { get; set; }

        /// <summary>
        /// Correlation Identifier, related to the W3C Trace Context standard, approximating HTTP Headers with X- v1.1 (RFC 2145)
        /// </summary>
        string CorrelationId { get; set; }

        /// <summary>
        /// Session Identifier, may be connected to a CorrelationId
        /// </summary>
        string SessionId { get; set; }

        /// <summary>
        /// Returns the LogLevel of the log message.
        /// </summary>
        LogLevel LogLevel { get; set; }

        /// <summary>
        /// Index accessor to the attribute dictionary of this log message.
        /// 
        /// Some common keys are:
        /// 
        /// Profile - Contains the string identifier of the profile being used.
        /// ProcessId - System Process ID (long type)
        /// ThreadId - System Thread ID (long type)
        /// Exception - .NET Exception type object
        /// LogLevel - LogLevel enumeration value
        /// Message - String representing the text of the message
        /// MessageArguments - String array of arguments associated with the message
        /// ServerIP
        /// SourceIP
        /// TenantId
        /// CorrelationId
        /// SessionId
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        object this[string key] { get; set; }

        /// <summary>
        /// Useful for getting values if they currently exist on the message.
        /// If the key is not found, the default value will be returned.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        object GetValue(string key, object defaultValue);

    }
}
