using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueClass wraps calendar dates; the time is always 12:00 AM.
    /// </summary>
    public class AttributeValueDate : AttributeValueClass<DateTime> {
        public AttributeValueDate(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }

        public override AttributeType Type {
            get { return AttributeType.Date; }
        }

        protected override DateTime defaultValue {
            get { return DateTime.MinValue; }
        }

        public override bool IsBlank {
            get { return this.ActualValue == DateTime.MinValue; }
        }

        /// <summary>
        /// Null and empty clear the value; other text must be a date, of which only the day is kept.
        /// </summary>
        protected override void setValue(String value) {
            this.ActualValue = ParseDateTime(this, value, "Date").Date;
        }

        protected override string getDBValue(DateTime value) {
            return value == DateTime.MinValue ? null : value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        protected override string getValue(DateTime value) {
            return value == DateTime.MinValue ? String.Empty : value.ToString("d", CultureInfo.InvariantCulture);
        }

        protected override string ComposeLocalizedString(DateTime value) {
            return value.ToString("d", Culture);
        }

        /// <summary>
        /// Parses in the value's culture, then in the invariant culture; null and empty give
        /// DateTime.MinValue, the blank value.
        /// </summary>
        internal static DateTime ParseDateTime(AttributeValueClass<DateTime> attrValue, String value, String typeName) {
            if (String.IsNullOrEmpty(value))
                return DateTime.MinValue;

            DateTime dt;
            if (DateTime.TryParse(value, attrValue.Culture, DateTimeStyles.None, out dt)
                || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;

            throw new InvalidAttributeValueException("An Error occured while setting the value of an AttributeValue of type: " + typeName + ". (Attribute: " + attrValue.Attribute.Name + " (#" + attrValue.Attribute.ID + "); value=[" + value + "])", attrValue.Attribute, value);
        }
    }
}
