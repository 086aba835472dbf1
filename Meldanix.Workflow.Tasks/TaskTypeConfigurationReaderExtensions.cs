namespace Meldanix.Workflow.Tasks {
    /// <summary>
    /// Extensions for ITaskTypeConfigurationReaders
    /// </summary>
    public static class TaskTypeConfigurationReaderExtensions {
        /// <summary>
        /// Try to get a string value from this reader, but return a default value if the key is missing.
        /// </summary>
        /// <param name="reader">ITaskTypeConfigurationReader instance</param>
        /// <param name="key">Key whose value to get</param>
        /// <param name="defaultValue">Value to return if the key is not set</param>
        /// <returns>If key is set, its value (as a string), otherwise defaultValue</returns>
        public static string Get(this ITaskTypeConfigurationReader reader, string key, string defaultValue) {
            // The default is returned only when TryGetValue reports that the key is missing. A key
            // that is present returns its stored value, even if that value is null.
            if (reader.TryGetValue(key, out string value)) {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Try to get a string array value from this reader, but return a default value if the key is missing.
        /// </summary>
        /// <param name="reader">ITaskTypeConfigurationReader instance</param>
        /// <param name="key">Key whose value to get</param>
        /// <param name="defaultValue">Value to return if the key is not set</param>
        /// <returns>If key is set, its value (as a string array), otherwise defaultValue</returns>
        public static string[] Get(this ITaskTypeConfigurationReader reader, string key, string[] defaultValue) {
            // The caller's default array is returned as is, not copied, so changing the result
            // also changes the caller's array.
            if (reader.TryGetValue(key, out string[] value)) {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Try to get a long value from this reader, but return a default value if the key is missing.
        /// </summary>
        /// <param name="reader">ITaskTypeConfigurationReader instance</param>
        /// <param name="key">Key whose value to get</param>
        /// <param name="defaultValue">Value to return if the key is not set</param>
        /// <returns>If key is set, its value (as a long), otherwise defaultValue</returns>
        public static long Get(this ITaskTypeConfigurationReader reader, string key, long defaultValue) {
            // A missing key gives defaultValue. For example, Get("X", 5L) returns 5 when "X" is
            // not set.
            if (reader.TryGetValue(key, out long value)) {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Try to get a long array value from this reader, but return a default value if the key is missing.
        /// </summary>
        /// <param name="reader">ITaskTypeConfigurationReader instance</param>
        /// <param name="key">Key whose value to get</param>
        /// <param name="defaultValue">Value to return if the key is not set</param>
        /// <returns>If key is set, its value (as a long array), otherwise defaultValue</returns>
        public static long[] Get(this ITaskTypeConfigurationReader reader, string key, long[] defaultValue) {
            // As with the other overloads, the choice is driven only by the result of TryGetValue.
            if (reader.TryGetValue(key, out long[] value)) {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Try to get a bool value from this reader, but return a default value if the key is missing.
        /// </summary>
        /// <param name="reader">ITaskTypeConfigurationReader instance</param>
        /// <param name="key">Key whose value to get</param>
        /// <param name="defaultValue">Value to return if the key is not set</param>
        /// <returns>If key is set, its value (as a bool), otherwise defaultValue</returns>
        public static bool Get(this ITaskTypeConfigurationReader reader, string key, bool defaultValue) {
            // A bool default lets callers tell an unset key apart from one stored as false, but
            // only if they pick a default that is not false.
            if (reader.TryGetValue(key, out bool value)) {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Try to get a IItemID array value from this reader, but return a default value if the key is missing.
        /// </summary>
        /// <param name="reader">ITaskTypeConfigurationReader instance</param>
        /// <param name="key">Key whose value to get</param>
        /// <param name="defaultValue">Value to return if the key is not set</param>
        /// <returns>If key is set, its value (as a IItemID array), otherwise defaultValue</returns>
        public static IItemID[] Get(this ITaskTypeConfigurationReader reader, string key, IItemID[] defaultValue) {
            // The overload is chosen by the type of the default argument, so a null default must
            // be cast to IItemID[] to pick this one.
            if (reader.TryGetValue(key, out IItemID[] value)) {
                return value;
            }
            return defaultValue;
        }
    }
}
