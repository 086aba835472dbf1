using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Meldanix.Unity.Logging.Messages
{
    /// <summary>
    /// Default Diagnostic Information Json Message Formatter
    /// </summary>
    internal sealed class DiagInfoJsonMessageFormatter : IMessageFormatter
    {
        /// <summary>
        /// Gets the message format for the JSON Formatter. This is a fixed value.
        /// </summary>
        /// <value>
        /// The message format.
        /// </value>
        public string MessageFormat { get; } = "application/json";

        /// <summary>
        /// Formats a message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Message must not be null.
        /// </exception>
        /// <returns>
        /// A formatted message ready to log
        /// </returns>
        public string Apply(IMessage message)
        {
            if (message == null)
            {
                throw ArgumentExceptions.ObjectNull("message");
            }

            StringBuilder stringBuilder = new StringBuilder();
            // A single message is still wrapped in an array so the viewer parses both forms alike.
            stringBuilder.AppendLine("[{");
            AddMessageToStringBuilder(message, stringBuilder);
            stringBuilder.AppendLine("}]");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Formats messages.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Message must not be null.
        /// </exception>
        /// <returns>
        /// A formatted message ready to log
        /// </returns>
        public string Apply(IEnumerable<IMessage> messages)
        {
            if (messages == null)
            {
                throw ArgumentExceptions.ObjectNull("messages");
            }

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[");
            bool first = true;
            foreach (IMessage message in messages)
            {
                // Entries are separated by commas, with none after the last.
                stringBuilder.AppendLine(first ? "{" : ",{");
                first = false;
                AddMessageToStringBuilder(message, stringBuilder);
                stringBuilder.AppendLine("}");
            }

            stringBuilder.AppendLine("]");
            return stringBuilder.ToString();
        }

        private void AddMessageToStringBuilder(IMessage message, StringBuilder builder)
        {
            // Unity messages show as "Unity API"; other types use their enum name.
            builder.AppendLine("\"Profile\": \"" + (message.Type.Equals(MessageType.Unity) ? "Unity API" : message.Type.ToString()) + "\",");
            // The round-trip "o" format keeps full precision and offset regardless of culture.
            builder.AppendLine("\"Timestamp\":\"" + message.SourceTime.ToString("o", CultureInfo.InvariantCulture) + "\",");
            foreach (KeyValuePair<string, string> entry in message)
            {
                // The "type" key is skipped because the profile line above already states the
                // type.
                if (!entry.Key.Equals("type", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (entry.Key.Equals("TimeSpan", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // MinValue marks a message that was never timed; otherwise only whole
                        // milliseconds are shown, e.g. 1.9 ms as "1 ms".
                        string value = (message.TimeSpan == TimeSpan.MinValue) ? "N/A" : string.Format("{0} ms", (long)message.TimeSpan.TotalMilliseconds);

                        builder.AppendLine("\"" + entry.Key + "\":\"" + value + "\",");
                    }
                    else if (entry.Key.Equals("Message", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // In Json a single backslash is an escape character and must be escaped.
                        string original = @"\";
                        // Backslashes are doubled first, so the ones added for quotes below are
                        // not doubled again.
                        string replacement = @"\\";
                        string replacedOriginal = entry.Value.Replace(original, replacement);

                        // In Json double quotes are escape characters and must be escaped.
                        original = "\"";
                        replacement = @"\""";
                        replacedOriginal = replacedOriginal.Replace(original, replacement);
                        // Line breaks and tabs must be escaped as well.
                        replacedOriginal = replacedOriginal.Replace("\r", @"\r").Replace("\n", @"\n").Replace("\t", @"\t");

                        builder.AppendLine("\"" + entry.Key + "\":\"" + replacedOriginal + "\",");
                    }
                    else
                    {
                        // Other values are written without escaping, so a quote or backslash there
                        // breaks the output.
                        builder.AppendLine("\"" + entry.Key + "\":\"" + entry.Value + "\",");
                    }
                }
            }

            // The last property takes no comma.
            builder.Remove(builder.Length - Environment.NewLine.Length - 1, 1);
        }
    }
}
