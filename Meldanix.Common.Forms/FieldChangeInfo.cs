using System;
using System.Globalization;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A change of one field's value, as a data adapter's field log records it: the field, and
    /// its value before and after.
    /// </summary>
    public class FieldChangeInfo
    {
        public FieldChangeInfo()
        {
        }

        public FieldChangeInfo(DataFormField field, FieldValue oldValue, FieldValue newValue)
        {
            Field = field;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DataFormField Field { get; set; }

        /// <summary>The value before the change; null when it was not kept.</summary>
        public FieldValue OldValue { get; set; }

        public FieldValue NewValue { get; set; }

        /// <summary>The old and new values in the forms' storage format, as a data adapter that
        /// writes the form's XML itself records them.</summary>
        public string OldValueRaw { get; set; }

        public string NewValueRaw { get; set; }

        public bool GetHasValueChanged()
        {
            return !string.Equals(GetOldLocalizedValue(), GetNewLocalizedValue(), StringComparison.Ordinal);
        }

        /// <summary>The old value as the user's culture shows it; empty when blank.</summary>
        public string GetOldLocalizedValue()
        {
            return ToLocalized(OldValue);
        }

        public string GetNewLocalizedValue()
        {
            return ToLocalized(NewValue);
        }

        private static string ToLocalized(FieldValue value)
        {
            return value == null || value.IsBlank ? string.Empty : Convert.ToString(value.Value, CultureInfo.CurrentCulture);
        }
    }
}
