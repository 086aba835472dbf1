using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
    /// Extension helpers over ILogger that build a MessageObject and pass it as the state object,
    /// so providers can read its attributes as well as the formatted text.
    /// </summary>
    public static class ILoggerExtensions
    {
        /// <summary>
        /// Convenience method for logging a single Message with an
        /// optional Exception.
        /// This method will use the LogLevel set on the Message object.
        /// </summary>
        /// <param name="logger">The logger being called.</param>
        /// <param name="message">See Message object definition above.</param>
        /// <param name="exception">Optional exception to be logged.</param>
        public static void LogMessage(this ILogger logger, IMessage message, Exception exception = null)
        {
            // Event id 0 stands for "no event id".
            logger.LogMessageWithDetails(message, exception, 0);
        }

        /// <summary>
        /// Convenience method for logging a single Message with an
        /// optional Exception and an event id.
        /// This method will use the LogLevel set on the Message object.
        /// </summary>
        /// <param name="logger">The logger being called.</param>
        /// <param name="message">See Message object definition above.</param>
        /// <param name="exception">Optional exception to be logged.</param>
        /// <param name="eventId">Event id for the log entry.</param>
        public static void LogMessageWithDetails(
            this ILogger logger,
            IMessage message,
            Exception exception,
            EventId eventId)
        {
            // If using a Message + an Exception, add the exception onto the end of the message
            if (exception != null && message != null)
            {
                // The exception text is written into the message itself, so a provider that only
                // uses the formatter output still shows it.
                if (!string.IsNullOrEmpty(message.Message))
                {
                    // This changes the caller's message object, so logging the same message again
                    // with an exception appends the exception text a second time.
                    message.Message += Environment.NewLine + exception.ToString();
                }
                else
                {
                    // An empty or null message is replaced by the exception text rather than
                    // leaving a blank line before it.
                    message.Message = exception.ToString();
                }
            }

            // Use either the LogLevel specified by the Message, or use the
            // [None] level if no message is present.
            logger.Log(
                message?.LogLevel ?? LogLevel.None,
                eventId,
                message,
                exception,
                (s, e) =>
                {
                    // The formatter ignores its state and exception arguments and returns the
                    // message text, which may already hold the appended exception; with a null
                    // message it returns null.
                    return message?.Message;
                });
        }

        /// <summary>
        /// Convenience method for logging with a specified LogMessage.Level.
        /// If an eventId is desired, use Log.Write(Message msg) directly.
        /// </summary>
        /// <param name="logger">The logger being called.</param>
        /// <param name="level">See Meldanix.Diagnostics.LogLevel.</param>
        /// <param name="profile">
        /// Used to group related messages together. Filters can be applied per profile.
        /// E.g., if the profile is set to "All500s", then messages could be created with the profile "All500s-profile".
        /// Any subsequent router not configured with the profile "All500s" will then not receive message.
        /// </param>
        /// <param name="message">
        /// Singular message to log if args is null.  Otherwise, a format string the args can be substituted into.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello {0}", "World!") will result in
        /// Message being set to "Hello World!".  If args is null, the message can be used as a normal string.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello World!") will result in Message
        /// being set to "Hello World!".
        /// </param>
        /// <param name="args">Arguments to substitute into message if args is not null.</param>
        public static void LogWithProfile(this ILogger logger, LogLevel level, EventId eventId, string profile, string message, params object[] args)
        {
            // No exception is passed, so only the message text and its attributes are logged.
            var msg = new MessageObject(level, profile, message, args);
            logger.LogMessageWithDetails(msg, null, eventId);
        }

        /// <summary>
        /// Convenience method for logging with a specified LogMessage.Level.
        /// </summary>
        /// <param name="logger">The logger being called.</param>
        /// <param name="level">See Meldanix.Diagnostics.LogLevel.</param>
        /// <param name="profile">
        /// Used to group related messages together. Filters can be applied per profile.
        /// E.g., if the profile is set to "All500s", then messages could be created with the profile "All500s-profile".
        /// Any subsequent router not configured with the profile "All500s" will then not receive message.
        /// </param>
        /// <param name="message">
        /// Singular message to log if args is null.  Otherwise, a format string the args can be substituted into.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello {0}", "World!") will result in
        /// Message being set to "Hello World!".  If args is null, the message can be used as a normal string.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello World!") will result in Message
        /// being set to "Hello World!".
        /// </param>
        /// <param name="args">Arguments to substitute into message if args is not null.</param>
        public static void LogWithProfile(this ILogger logger, LogLevel level, string profile, string message, params object[] args)
        {
            // This goes through LogMessage, so the event id is always 0.
            var msg = new MessageObject(level, profile, message, args);
            logger.LogMessage(msg);
        }

        /// <summary>
        /// Convenience method for logging an exception with a specified level and profile.
        /// </summary>
        /// <param name="logger">The logger being called.</param>
        /// <param name="level">See Meldanix.Diagnostics.LogLevel.</param>
        /// <param name="profile">
        /// Used to group related messages together. Filters can be applied per profile.
        /// E.g., if the profile is set to "All500s", then messages could be created with the profile "All500s-profile".
        /// Any subsequent router not configured with the profile "All500s" will then not receive message.
        /// </param>
        /// <param name="exception">Should only be used if no message was specified.</param>
        /// <param name="message">This will be ignored if exception is also specified.</param>
        /// <param name="args">This will be ignored if exception is also specified.</param>
        public static void LogWithProfile(this ILogger logger, LogLevel level, string profile, Exception exception, string message = null, params object[] args)
        {
            // The message text is kept, and LogMessageWithDetails appends the exception text to
            // it; with a null or empty message the exception text becomes the whole message.
            var msg = new MessageObject(level, profile, message, args);
            logger.LogMessage(msg, exception);
        }

        /// <summary>
        /// Convenience method for logging with a specified LogMessage.Level and extra values.  See
        /// Meldanix.Diagnostics.LogMessage.Add(string k, object v) for more details about extra values.
        /// If an eventId is desired, ues Log.Write(Message m, LogEventId id) directly.
        /// </summary>
        /// <param name="level">See Meldanix.Diagnostics.LogLevel.</param>
        /// <param name="profile">
        /// Used to group related messages together. Filters can be applied per profile.
        /// E.g., if the profile is set to "All500s", then messages could be created with the profile "All500s-profile".
        /// Any subsequent router not configured with the profile "All500s" will then not receive message.
        /// </param>
        /// <param name="message">
        /// Singular message to log if args is null.  Otherwise, a format string the args can be substituted into.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello {0}", "World!") will result in
        /// Message being set to "Hello World!".  If args is null, the message can be used as a normal string.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello World!") will result in Message
        /// being set to "Hello World!".
        /// </param>
        /// <param name="extras">Pairs of key-value pairs to be stored in the message.</param>
        /// <param name="args">Arguments to substitute into message if args is not null.</param>
        public static void LogWithExtraValues(this ILogger logger, LogLevel level, string profile, string message, IEnumerable<KeyValuePair<string, object>> extras, params object[] args)
        {
            // Event id 0 means no event id for this overload.
            LogWithExtraValues(logger, level, 0, profile, message, extras, args);
        }

        /// <summary>
        /// Convenience method for logging with a specified LogMessage.Level and extra values.  See
        /// Meldanix.Diagnostics.LogMessage.Add(string k, object v) for more details about extra values.
        /// If an eventId is desired, ues Log.Write(Message m, LogEventId id) directly.
        /// </summary>
        /// <param name="level">See Meldanix.Diagnostics.LogLevel.</param>
        /// <param name="eventId">unique Id for a logging event</param>
        /// <param name="profile">
        /// Used to group related messages together. Filters can be applied per profile.
        /// E.g., if the profile is set to "All500s", then messages could be created with the profile "All500s-profile".
        /// Any subsequent router not configured with the profile "All500s" will then not receive message.
        /// </param>
        /// <param name="message">
        /// Singular message to log if args is null.  Otherwise, a format string the args can be substituted into.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello {0}", "World!") will result in
        /// Message being set to "Hello World!".  If args is null, the message can be used as a normal string.
        /// E.g., Message.SetMessage(LogMessage.Level.Info, "MyProfile", "Hello World!") will result in Message
        /// being set to "Hello World!".
        /// </param>
        /// <param name="extras">Pairs of key-value pairs to be stored in the message.</param>
        /// <param name="args">Arguments to substitute into message if args is not null.</param>
        public static void LogWithExtraValues(this ILogger logger, LogLevel level, EventId eventId, string profile, string message, IEnumerable<KeyValuePair<string, object>> extras, params object[] args)
        {
            // The extras are written after the constructor has set the standard attributes, so an
            // extra whose key is Message, Profile or LogLevel overwrites that value.
            var msg = new MessageObject(level, profile, message, args);
            // A null extras sequence is allowed and simply adds nothing.
            if (extras != null)
            {
                foreach (var pair in extras)
                {
                    // Later pairs with a duplicate key overwrite earlier ones, and the last value
                    // wins.
                    msg[pair.Key] = pair.Value;
                }
            }
            logger.LogMessageWithDetails(msg, null, eventId);
        }
    }
}
