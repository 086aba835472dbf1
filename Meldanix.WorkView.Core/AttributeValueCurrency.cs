/*
 * Holds a money amount as a nullable decimal. setValue parses text in the current culture's
 * currency format, refuses amounts of 1E15 or more in absolute value, and rounds to DataLen
 * decimal places. The getters write that many places in invariant, current-culture or currency
 * form.
 */
using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueClass wraps monetary values.
    /// </summary>
    public class AttributeValueCurrency : AttributeValueClass<Decimal?> {
        /// <summary>
        /// Values at or above this in absolute value are refused.
        /// </summary>
        public static decimal MAX_CURRENCY = 1E15m;

        public AttributeValueCurrency(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }

        public override AttributeType Type {
            get { return AttributeType.Currency; }
        }

        protected override void setValue(String value) {
            if (String.IsNullOrEmpty(value)) {
                this.ActualValue = null;
                return;
            }

            Decimal d;
            // NumberStyles.Currency accepts a currency symbol, thousands separators and
            // parentheses for a negative amount. The text is read with CurrentCulture, not the
            // value's Culture.
            if (!Decimal.TryParse(value, NumberStyles.Currency, CultureInfo.CurrentCulture, out d))
                throw new InvalidAttributeValueException("An Error occured while setting the value of an AttributeValue of type: Currency. (Attribute: " + this.Attribute.Name + " (#" + this.Attribute.ID + "); value=[" + value + "])", this.Attribute, value);
            // The absolute value is compared, so -1E15 is refused as well as 1E15.
            if (Math.Abs(d) >= AttributeValueCurrency.MAX_CURRENCY)
                throw new InvalidAttributeValueException("Value of '" + value + "' is greater than '" + AttributeValueCurrency.MAX_CURRENCY + "' (max value allowed for '" + this.Attribute.Name + "' (#" + this.Attribute.ID + "))", this.Attribute, value);

            // DataLen gives the number of decimal places. With DataLen 2, "12.345" becomes 12.35
            // and "-0.125" becomes -0.13, because halves round away from zero.
            this.ActualValue = Math.Round(d, (int)this.Attribute.DataLen, MidpointRounding.AwayFromZero);
        }

        protected override string getDBValue(Decimal? value) {
            // Invariant fixed-point with DataLen places, so 1234.5 at DataLen 2 is stored as
            // "1234.50". No value is stored as null.
            return value.HasValue ? value.Value.ToString("F" + this.Attribute.DataLen, CultureInfo.InvariantCulture) : null;
        }

        protected override string getValue(Decimal? value) {
            return value.HasValue ? value.Value.ToString("F" + this.Attribute.DataLen) : String.Empty;
        }

        protected override string ComposeLocalizedString(Decimal? value) {
            return value.Value.ToString("C" + this.Attribute.DataLen, Culture.NumberFormat);
        }
    }
}
