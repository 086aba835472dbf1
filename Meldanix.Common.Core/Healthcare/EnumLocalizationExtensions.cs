using System;

namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>
    /// The display text of the healthcare and medical records enums (request and deficiency
    /// statuses, queue and step types) that the modules put into elements and messages.
    /// </summary>
    public static class EnumLocalizationExtensions
    {
        /// <summary>
        /// The text shown for an enum value. These enums carry no string-table key, so the value's
        /// member name is shown (flag combinations as their comma-separated names, a value that no
        /// member names as its number); a null value gives an empty string.
        /// </summary>
        public static string LocalizeString(this Enum value)
        {
            return value == null ? string.Empty : value.ToString();
        }
    }
}
