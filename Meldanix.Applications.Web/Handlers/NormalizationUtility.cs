using System;
using System.Globalization;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Forms;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// Reads a date or date and time that a form's user typed, in the culture, calendar and pattern
    /// of the user's browser, and writes it in the format form values are stored in
    /// (ValueFormat.UnityFormStorageFormat).
    /// </summary>
    public static class NormalizationUtility
    {
        public static NormalizeDateResult NormalizeDate(string culture, string calendar, string pattern, string value)
        {
            return Normalize(culture, calendar, pattern, value, ValueFormat.UnityFormStorageFormat.NormalizedDateFormat);
        }

        public static NormalizeDateResult NormalizeDateTime(string culture, string calendar, string pattern, string value)
        {
            return Normalize(culture, calendar, pattern, value, ValueFormat.UnityFormStorageFormat.NormalizedDateTimeFormat);
        }

        private static NormalizeDateResult Normalize(string culture, string calendar, string pattern, string value, DateTimeFormat storageFormat)
        {
            var result = new NormalizeDateResult();
            if (string.IsNullOrWhiteSpace(value))
            {
                return result;
            }

            CultureInfo cultureInfo = GetCulture(culture, calendar);
            // Right-to-left marks and native digits are removed before parsing, as the other date
            // inputs of the web client do.
            string text = DateTimeFormatUtility.ConvertToInvariantDigits(value.Replace("\u200F", string.Empty).Trim());

            DateTime date = DateTime.MinValue;
            bool parsed = !string.IsNullOrEmpty(pattern)
                && DateTime.TryParseExact(text, pattern, cultureInfo, DateTimeStyles.AllowWhiteSpaces, out date);
            if (!parsed)
            {
                parsed = DateTime.TryParse(text, cultureInfo, DateTimeStyles.AllowWhiteSpaces, out date);
            }

            if (parsed)
            {
                result.IsValid = true;
                result.NormalizedValue = date.ToStringInvariant(storageFormat);
            }
            return result;
        }

        /// <summary>
        /// The named culture (the current culture when none or an unknown one is named), with the
        /// named calendar when the culture offers one of that type name.
        /// </summary>
        private static CultureInfo GetCulture(string culture, string calendar)
        {
            CultureInfo cultureInfo;
            try
            {
                cultureInfo = string.IsNullOrEmpty(culture)
                    ? (CultureInfo)CultureInfo.CurrentCulture.Clone()
                    : new CultureInfo(culture);
            }
            catch (CultureNotFoundException)
            {
                cultureInfo = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            }

            if (!string.IsNullOrEmpty(calendar))
            {
                Calendar named = cultureInfo.OptionalCalendars.FirstOrDefault(c =>
                    string.Equals(c.GetType().Name, calendar, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(c.GetType().Name, calendar + "Calendar", StringComparison.OrdinalIgnoreCase));
                if (named != null)
                {
                    cultureInfo.DateTimeFormat.Calendar = named;
                }
            }
            return cultureInfo;
        }
    }
}
