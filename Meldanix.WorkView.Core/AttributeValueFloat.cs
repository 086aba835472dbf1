/*
 * Holds a floating point number as a nullable double, parsed from text, kept below 1E15 in
 * absolute value and rounded to DataLen decimal places. Null or empty text clears it, and the
 * getters format it with DataLen places.
 */
using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueClass wraps floating point values.
    /// </summary>
    public class AttributeValueFloat : AttributeValueClass<double?> {
        /// <summary>
        /// Values at or above this in absolute value are refused.
        /// </summary>
        public static double MAX_FLOAT = 1E15;

        public AttributeValueFloat(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }

        public override AttributeType Type {
            get { return AttributeType.Float; }
        }

        protected override void setValue(String value) {
            if (String.IsNullOrEmpty(value)) {
                this.ActualValue = null;
                return;
            }

            double d;
            // The one-argument TryParse reads with the current culture and its default number
            // style, so the decimal separator depends on the thread's culture.
            if (!double.TryParse(value, out d))
                throw new InvalidAttributeValueException("An Error occured while setting the value of an AttributeValue of type: Float. (Attribute: " + this.Attribute.Name + " (#" + this.Attribute.ID + "); value=[" + value + "])", this.Attribute, value);
            if (Math.Abs(d) >= AttributeValueFloat.MAX_FLOAT)
                throw new InvalidAttributeValueException("Value of '" + value + "' is greater than '" + AttributeValueFloat.MAX_FLOAT + "' (max value allowed for '" + this.Attribute.Name + "' (#" + this.Attribute.ID + "))", this.Attribute, value);

            // Math.Round on a double takes 0 to 15 digits, so a DataLen above 15 makes this throw
            // ArgumentOutOfRangeException. With DataLen 1, "2.25" becomes 2.3, since halves round
            // away from zero.
            this.ActualValue = Math.Round(d, (int)this.Attribute.DataLen, MidpointRounding.AwayFromZero);
        }

        protected override string getDBValue(double? value) {
            // Stored in invariant fixed-point, so 2.3 at DataLen 2 is stored as "2.30".
            return value.HasValue ? value.Value.ToString("F" + this.Attribute.DataLen, CultureInfo.InvariantCulture) : null;
        }

        protected override string getValue(double? value) {
            return value.HasValue ? value.Value.ToString("F" + this.Attribute.DataLen) : String.Empty;
        }

        protected override string ComposeLocalizedString(double? value) {
            return value.Value.ToString("F" + this.Attribute.DataLen, Culture.NumberFormat);
        }
    }
}
