namespace Meldanix.Common.Forms
{
    /// <summary>
    /// How a form field value is written as text: with or without its mask, and in which date
    /// formats (read in the invariant culture).
    /// </summary>
    public class ValueFormat
    {
        /// <summary>
        /// The format form values are stored in (a field's default value, an instance's values):
        /// unmasked, with the invariant culture's date and date-time formats that the forms'
        /// own value formats use.
        /// </summary>
        public static readonly ValueFormat UnityFormStorageFormat = new ValueFormat
        {
            Masked = false,
            NormalizedDateFormat = DateTimeFormat.Date,
            NormalizedDateTimeFormat = DateTimeFormat.DateTime
        };

        /// <summary>
        /// The format keyword values are written in (a keyword's localized string): unmasked, with
        /// the culture's short date and short date and time.
        /// </summary>
        public static readonly ValueFormat KeywordFormat = new ValueFormat
        {
            Masked = false,
            NormalizedDateFormat = DateTimeFormat.SystemDate,
            NormalizedDateTimeFormat = DateTimeFormat.SystemDateTime
        };

        /// <summary>True when a value is written with its mask's static characters.</summary>
        public bool Masked { get; set; }

        /// <summary>The format of a date value.</summary>
        public DateTimeFormat NormalizedDateFormat { get; set; }

        /// <summary>The format of a date and time value.</summary>
        public DateTimeFormat NormalizedDateTimeFormat { get; set; }
    }
}
