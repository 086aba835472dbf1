using System.Collections.Generic;

namespace Meldanix.Logging
{
    /// <summary>
    /// Miscellaneous utility methods for Log5 version 8.
    /// </summary>
    public static class MessageUtils
    {
        /// <summary>
        /// Convenience function for adding sets of key value attributes to message object.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="fields"></param>
        public static void AddPairsToMessage(this IMessage msg, IEnumerable<KeyValuePair<string, object>> fields)
        {
            // Throws if fields is null; duplicate keys end with the last value.
            foreach (var pair in fields)
            {
                msg[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Convenience method for adding an attribute to a message object.
        /// </summary>
        /// <param name="key"> identifier for the attribute</param>
        /// <param name="value"> information for the attribute</param>
        public static void AddStringIfNotEmpty(this IMessage msg, string key, string value)
        {
            // Only fills a key that has no value yet, so an existing value is never replaced and a
            // null or empty value is never written.
            if (!string.IsNullOrEmpty(value) && msg.GetValue(key, null) == null)
            {
                msg[key] = value;
            }
        }

    }
}
