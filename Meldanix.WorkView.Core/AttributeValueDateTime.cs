/*
 * Holds a date together with its time of day. Text is parsed by the date class's shared helper,
 * but the time is kept. DateTime.MinValue marks the blank value, which the getters turn into null
 * for the database and an empty string for display.
 */
using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueClass wraps date and time values.
    /// </summary>
    public class AttributeValueDateTime : AttributeValueClass<DateTime> {
        public AttributeValueDateTime(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }

        public override AttributeType Type {
            get { return AttributeType.DateTime; }
        }

        protected override DateTime defaultValue {
            get { return DateTime.MinValue; }
        }

        public override bool IsBlank {
            get { return this.ActualValue == DateTime.MinValue; }
        }

        protected override void setValue(String value) {
            // Unlike the date class, the parsed time is kept rather than cut to midnight.
            this.ActualValue = AttributeValueDate.ParseDateTime(this, value, "DateTime");
        }

        protected override string getDBValue(DateTime value) {
            // Seconds are the finest unit in this form, so fractions of a second are dropped from
            // the database value.
            return value == DateTime.MinValue ? null : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        protected override string getValue(DateTime value) {
            return value == DateTime.MinValue ? String.Empty : value.ToString("G", CultureInfo.InvariantCulture);
        }

        protected override string ComposeLocalizedString(DateTime value) {
            return value.ToString("G", Culture);
        }
    }
}
