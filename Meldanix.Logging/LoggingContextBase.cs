using System.Collections.Generic;

namespace Meldanix.Logging
{
    /// <summary>
    /// Ambient information about the caller (user, session, request) that a route adds to every
    /// log entry written while this context is <see cref="LoggingContext.Current"/>.
    /// </summary>
    public abstract class LoggingContextBase
    {
        /// <summary>
        /// Identifier that ties the entries of one request or operation together.
        /// </summary>
        public string CorrelationId { get; set; }

        /// <summary>
        /// Adds this context's values to the properties of a log entry.
        /// </summary>
        public virtual void Apply(Dictionary<string, object> eventProperties, ContextFormattingOptions options)
        {
            AddIfNotEmpty(eventProperties, nameof(CorrelationId), CorrelationId);
        }

        /// <summary>
        /// Sets the property unless the value is null or empty.
        /// </summary>
        protected static void AddIfNotEmpty(Dictionary<string, object> eventProperties, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                eventProperties[key] = value;
            }
        }
    }
}
