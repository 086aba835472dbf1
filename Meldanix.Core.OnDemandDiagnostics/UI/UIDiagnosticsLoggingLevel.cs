/*
 * Immutable name and level pair offered as one level choice in the console.
 */
using System;
using System.Globalization;
using Meldanix.Common.Core;

namespace Meldanix.Core.OnDemandDiagnostics.UI
{
    public class UIDiagnosticsLoggingLevel
    {
        private readonly String _name;
        private readonly long _level;

        public UIDiagnosticsLoggingLevel(String name, Int64 level)
        {
            _name = name;
            _level = level;
        }

        public String Name { get { return _name; } }
        public Int64 Level { get { return _level;} }

        /// <summary>
        /// Name comes from the converter's display string and Level from the value's number, so a
        /// member equal to 3 gets Level 3; T is checked at run time because the constraint also
        /// admits structs like int.
        /// </summary>
        public static UIDiagnosticsLoggingLevel Parse<T>(T value) where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            return new UIDiagnosticsLoggingLevel(
                new SimpleEnumToStringConverter(typeof(T)).GetDisplayString(value),
                value.ToInt64(CultureInfo.InvariantCulture));
        }
    }
}
