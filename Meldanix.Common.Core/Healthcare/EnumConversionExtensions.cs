using System;
using System.Globalization;

namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>
    /// Conversion of the healthcare and medical records enums to the numbers they are stored as
    /// (the audit log's action and sub-action columns).
    /// </summary>
    public static class EnumConversionExtensions
    {
        /// <summary>
        /// The enum value's number as <typeparamref name="T"/>, for example
        /// <c>LogAction.Document.to&lt;long&gt;()</c>.
        /// </summary>
        public static T to<T>(this Enum value)
        {
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
