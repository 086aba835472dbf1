using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The settings of one timer action, by name.
    /// </summary>
    public class TimerActionSettings
    {
        public TimerActionSettings()
        {
            Settings = new SerializableDictionary<string, object>();
        }

        public SerializableDictionary<string, object> Settings { get; set; }

        /// <summary>
        /// The named setting as a flag; a setting that is not there reads as false.
        /// </summary>
        public bool GetSetting(string name)
        {
            return GetSetting(name, false);
        }

        public bool GetSetting(string name, bool defaultValue)
        {
            object value;
            if (Settings == null || !Settings.TryGetValue(name, out value) || value == null)
            {
                return defaultValue;
            }
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The named setting as a number (a step or queue id); a setting that is not there reads
        /// as the default.
        /// </summary>
        public long GetSetting(string name, long defaultValue)
        {
            object value;
            if (Settings == null || !Settings.TryGetValue(name, out value) || value == null)
            {
                return defaultValue;
            }
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The named setting as a value of type T (a flag, a number, an enum member, a time); a
        /// setting that is not there reads as the default. A stored enum member may be its name
        /// or its number.
        /// </summary>
        public T GetSetting<T>(string name, T defaultValue = default(T))
        {
            object value;
            if (Settings == null || !Settings.TryGetValue(name, out value) || value == null)
            {
                return defaultValue;
            }
            if (value is T)
            {
                return (T)value;
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
            {
                string text = value as string;
                return (T)(text != null
                    ? Enum.Parse(type, text, true)
                    : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture)));
            }
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
